/*
 * Opens file streams through the platform using its own FileMode and FileAccess enums, whose
 * numeric values equal those of System.IO.FileMode and System.IO.FileAccess.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.IO
{
    [ComVisible(true)]
    public enum FileMode
    {
        CreateNew = 1,

        Create = 2,

        Open = 3,

        OpenOrCreate = 4,

        Truncate = 5,

        Append = 6
    }

    [ComVisible(true)]
    public enum FileAccess
    {
        Read = 1,

        Write = 2,

        /// <summary>
        /// ReadWrite is 3, the two access bits combined.
        /// </summary>
        ReadWrite = Read | Write
    }

    [ComVisible(true)]
    public interface IFileFactory
    {
        Stream Open(string filePath, FileMode fileMode, FileAccess fileAccess);
        Stream Open(string filePath, FileMode fileMode);
    }
}
