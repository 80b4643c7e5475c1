/*
 * Returns the platform's invalid file name characters through Path.GetInvalidFileNameChars.
 */
using System.IO;

namespace App.Background
{
    public class InvalidFileNameCharsProvider : IInvalidFileNameCharsProvider
    {
        // Methods
        public char[] GetInvalidFileNameChars()
        {
            return Path.GetInvalidFileNameChars();
        }
    }
}
