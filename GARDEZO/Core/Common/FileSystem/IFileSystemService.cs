using System.Collections.Generic;

namespace GARDEZO.Core.Common.FileSystem
{
    /// <summary>
    /// Callback for SendFile and GetFile that reports the count of bytes transferred so far. Both
    /// methods default it to null, so pass one only when progress is wanted. All IFileSystemService
    /// operations report success as a bool rather than throwing. GetFile and GetDirList return
    /// their data through out parameters. Per the existing comment, GetDirList takes null to list
    /// the root or a path like "/APPL2/" for a specific directory, and the listing includes
    /// subfolder content. MakeDirectory does not create a folder that is a root node.
    /// </summary>
    public delegate void StatusUpdated(uint transferredBytes);

    /// <summary>
    /// Service to send/get files to device flash memory. (ASC...)
    /// </summary>
    public interface IFileSystemService
    {
        /// <summary>
        /// Delete file in the flash memory.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <returns>Operation result.</returns>
        bool DeleteFile(string path);

        /// <summary>
        /// Delete folder in the flash memory.
        /// </summary>
        /// <param name="path">Path to folder.</param>
        /// <returns>Operation result.</returns>
        bool DeleteFolder(string path);

        /// <summary>
        /// Create a new folder or folder structure, but not when the folder is a root node in the flash memory.
        /// </summary>
        /// <param name="path">Path to folder.</param>
        /// <returns>Operation result.</returns>
        bool MakeDirectory(string path);

        /// <summary>
        /// Remove a directory
        /// </summary>
        /// <param name="path">Path to File.</param>
        bool RemoveDirectory(string path);

        /// <summary>
        /// Send a file to flash memory.
        /// </summary>
        /// <param name="path">Path to the destination file.</param>
        /// <param name="file">File (ascii).</param>
        /// <param name="status">Status callback.</param>
        /// <returns>Operation result.</returns>
        bool SendFile(string path, byte[] file, StatusUpdated status = null);

        /// <summary>
        /// Get a file from flash memory.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <param name="file">File (ascii).</param>
        /// <param name="status">Status callback.</param>
        /// <returns>Operation result.</returns>
        bool GetFile(string path, out byte[] file, StatusUpdated status = null);

        /// <summary>
        /// Get list of directory including the sub folder content.
        /// </summary>
        /// <param name="dirPath">Directory path.</param>
        /// <param name="list">View root as NULL, View a spec. directory as "/APPL2/".</param>
        /// <returns>Operation result.</returns>
        bool GetDirList(string dirPath, out IList<IDirectoryEntry> list);
    }
}
