using System;
using System.Globalization;

namespace App
{
    /// <summary>
    /// Reads a number of a script: decimal, or hexadecimal with a 0x prefix.
    /// </summary>
    internal static class NumberParser
    {
        internal static bool TryParse(string text, out int number)
        {
            if (text != null && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return int.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number);
            }
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }
    }
}
