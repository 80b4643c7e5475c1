/*
 * Turns a numeric response code into display text. Codes 2 and 3 get their own decoded prefix; any
 * other code shows its BootloaderResponse name, a decoded separator and the number.
 */
namespace App
{
	public static class FrameFormatter
	{
        public static string Format(int value)
        {
            if (value == 2)
            {
                return EncodedStrings.DecodeString(18414) + value.ToString();
            }

            if (value == 3)
            {
                return EncodedStrings.DecodeString(18457) + value.ToString();
            }

            // A value with no matching enum member prints its digits in place of a name.
            return ((BootloaderResponse)value).ToString() + EncodedStrings.DecodeString(18506) + value.ToString();
        }
    }
}
