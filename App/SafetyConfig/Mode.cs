/*
 * Operating mode, where Normal is zero and Test is one.
 */
namespace App.SafetyConfig
{
	public enum Mode
	{
		Normal = 0,
		Test = 1
	}
}
