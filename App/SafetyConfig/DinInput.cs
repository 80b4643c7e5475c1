/*
 * Digital inputs one to four, with None as zero for no input.
 */
namespace App.SafetyConfig
{
	public enum DinInput
	{
		None = 0,
		Din1 = 1,
		Din2 = 2,
		Din3 = 3,
		Din4 = 4
	}
}
