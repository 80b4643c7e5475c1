using System.Globalization;

namespace GARDEZO.Util.Extensions
{
    public static class ByteExtensions
    {
        /// <summary>
        /// The byte as two hex digits.
        /// </summary>
        public static string ToStr(this byte value, CultureInfo culture)
        {
            return value.ToString("X2", culture);
        }
    }
}
