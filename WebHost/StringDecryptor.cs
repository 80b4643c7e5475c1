namespace WebHost
{
    /// <summary>
    /// Reads the host's hidden string table. The table is not shipped, so each string is the
    /// marker "#" + its number; equal numbers give equal markers.
    /// </summary>
    internal static class StringDecryptor
    {
        internal static string ReadString(int index)
        {
            return "#" + index;
        }
    }
}
