/*
 * How a value is set, where Manual is three, leaving two without a name.
 */
namespace App.SafetyConfig
{
	public enum ValueMode
	{
		Default = 0,
		Custom = 1,
		Manual = 3
	}
}
