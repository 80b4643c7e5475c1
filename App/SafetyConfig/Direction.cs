/*
 * Whether a channel is an input (zero) or an output (one).
 */
namespace App.SafetyConfig
{
	public enum Direction
	{
		Input = 0,
		Output = 1
	}
}
