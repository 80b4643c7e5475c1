using System.IO;
namespace App
{
    /// <summary>
    /// Provides static methods to write files to storage directories
    /// </summary>
    public static partial class FileUtil
    {
        /// <summary>
        /// Writes the bytes to a file.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        /// <param name="allBytes">The all bytes.</param>
        public static void WriteAllBytes(string fileName, byte[] allBytes)
        {
            // FileMode.Create truncates an existing file, so the new bytes always replace the old
            // content completely.
            FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            BinaryWriter fileBytes = new BinaryWriter(fileStream);
            
            try
            {
                fileBytes.Write(allBytes);
            }
            finally
            {
                // Closing the writer first flushes its buffered bytes to the stream. The stream is
                // then closed as well.
                fileBytes.Close();
                fileStream.Close();
            }
        }
    }
}
