using System.IO;

namespace App
{
    /// <summary>
    /// Provides static methods to read files from storage directories
    /// </summary>
    public static partial class FileUtil
    {
        /// <summary>
        /// Reads all bytes of a file.
        /// </summary>
        /// <param name="fileName">The filename.</param>
        /// <returns></returns>
        public static byte[] ReadAllBytes(string fileName)
        {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            byte[] buffer;

            try
            {
                // The cast to int limits this method to files smaller than 2 GB.
                int length = (int)fileStream.Length;
                buffer = new byte[length];
                int offset = 0;
                int count;
                // Read may return fewer bytes than asked for, so the loop repeats until the buffer
                // is full. Once offset reaches length it asks for 0 bytes, gets 0 back and stops.
                while ((count = fileStream.Read(buffer, offset, length - offset)) > 0)
                {
                    offset += count;
                }
            }
            finally
            {
                fileStream.Close();
            }

            return buffer;
        }

        /// <summary>
        /// Gets the memory stream.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static Stream OpenMemoryStream(byte[] data)
        {
            // The stream wraps the given array rather than copying it, so writes through the
            // stream change the caller's data.
            return new MemoryStream(data);
        }
    }
}
