/*
 * Converts ushort values to and from hexadecimal text. Parsing accepts an optional 0x prefix in
 * either case, so "0x1A" and "1a" both give 26; formatting always writes 0x followed by uppercase
 * digits.
 */
using System;

namespace App.Settings
{
    public static class HexConverter
    {
        public static ushort ParseHex(string text)
        {
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }

            return ushort.Parse(text, System.Globalization.NumberStyles.HexNumber);
        }

        public static string FormatHex(ushort value)
        {
            return string.Format("0x{0:X}", value);
        }
    }
}
