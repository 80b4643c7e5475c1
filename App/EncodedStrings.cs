namespace App
{
    /// <summary>
    /// Reads the library's hidden string table. The table is not shipped, so each string is the
    /// marker "#" + its number; equal numbers give equal markers.
    /// </summary>
    internal static class EncodedStrings
    {
        internal static string DecodeString(int index)
        {
            return "#" + index;
        }

        internal static string GetMessage(int index)
        {
            return DecodeString(index);
        }
    }
}
