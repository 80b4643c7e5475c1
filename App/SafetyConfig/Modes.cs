/*
 * Internal integer constants, where Normal is zero and Safe is one.
 */
namespace App.SafetyConfig
{
	internal static class Modes
	{
		public const int Normal = 0;
		public const int Safe = 1;
	}
}
