/*
 * Internal integer constants that name slots zero to four.
 */
namespace App.SafetyConfig
{
	internal static class Slots
	{
		public const int Slot0 = 0;
		public const int Slot1 = 1;
		public const int Slot2 = 2;
		public const int Slot3 = 3;
		public const int Slot4 = 4;
	}
}
