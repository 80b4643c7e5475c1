/*
 * A two-state switch, where Off is zero and On is one.
 */
namespace App.SafetyConfig
{
	public enum Switch
	{
		Off = 0,
		On = 1
	}
}
