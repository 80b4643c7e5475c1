/*
 * Three levels, where High is three, so value two has no name.
 */
namespace App.SafetyConfig
{
	public enum Level
	{
		Low = 0,
		Medium = 1,
		High = 3
	}
}
