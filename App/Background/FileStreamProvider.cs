/*
 * Opens a FileStream for a path; the two-argument overload picks write-only access for Append mode
 * and read-write access for every other mode.
 */
using System;
using System.IO;

namespace App.Background
{
    public class FileStreamProvider : IFileStreamProvider
    {
        // Methods
        public Stream OpenStream(String path, FileMode mode, FileAccess access)
        {
            return new FileStream(path, mode, access);
        }
        public Stream OpenStream(String path, FileMode mode)
        {
            // FileStream rejects Append combined with read access, so Append must be write-only.
            return OpenStream(path, mode, ((mode == FileMode.Append) ? FileAccess.Write : FileAccess.ReadWrite));
        }
    }
}
