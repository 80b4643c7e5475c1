using System.IO;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.IO.Compression
{
    /// <summary>
    /// Opens and operates on zip files.
    /// </summary>
    [ComVisible(true)]
    public interface IArchiveFactory
    {
        /// <summary>
        /// Creates a new archive.
        /// </summary>
        /// <returns>The new archive.</returns>
        IArchive CreateArchive();

        /// <summary>
        /// Opens an archive from a stream containing the archive file.
        /// </summary>
        /// <param name="stream">The stream containing a valid zip archive. The stream must be seekable.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(Stream stream);

        /// <summary>
        /// Opens an archive from a stream containing the archive file.
        /// </summary>
        /// <param name="stream">The stream containing a valid zip archive. The stream must be seekable.</param>
        /// <param name="password">The password to decrypt with.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(Stream stream, string password);

        /// <summary>
        /// Opens an archive from a zip file.
        /// </summary>
        /// <param name="path">The path to the zip file.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(string path);

        /// <summary>
        /// Opens an archive from an encrypted zip file.
        /// </summary>
        /// <param name="path">The path to the zip file.</param>
        /// <param name="password">The password to decrypt with.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(string path, string password);

        /// <summary>
        /// Opens an archive from an archive entry, i.e. the content of a file in a zip archive.
        /// </summary>
        /// <param name="entry">The archive entry.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(IArchiveEntry entry);

        /// <summary>
        /// Opens an archive from an encrypted archive entry, i.e. the content of a file in a zip archive.
        /// </summary>
        /// <param name="entry">The archive entry.</param>
        /// <param name="password">The password to decrypt with.</param>
        /// <returns>The opened archive.</returns>
        IArchive OpenArchive(IArchiveEntry entry, string password);

        /// <summary>
        /// Saves the archive at the given path, overwriting eventual earlier files.
        /// </summary>
        /// <param name="path">The zip file to save to.</param>
        /// <param name="archive">The archive to save.</param>
        void SaveArchive(string path, IArchive archive);

        /// <summary>
        /// Saves the archive at the given path, overwriting eventual earlier files.
        /// </summary>
        /// <param name="path">The zip file to save to.</param>
        /// <param name="password">The password to encrypt with.</param>
        /// <param name="archive">The archive to save.</param>
        void SaveArchive(string path, string password, IArchive archive);

        /// <summary>
        /// Saves the archive to a memory stream.
        /// </summary>
        /// <param name="archive">The archive to save.</param>
        /// <returns>A memory stream containing the contents of the archive.</returns>
        MemoryStream SaveArchive(IArchive archive);

        /// <summary>
        /// Saves the archive to a memory stream.
        /// </summary>
        /// <param name="archive">The archive to save.</param>
        /// <param name="password">The password to encrypt with.</param>
        /// <returns>A memory stream containing the contents of the archive.</returns>
        MemoryStream SaveArchive(IArchive archive, string password);

        /// <summary>
        /// Tests the integrity of the specified archive.
        /// </summary>
        /// <param name="path">The path to the archive file.</param>
        /// <returns>Returns a value indicating the result of the test. <c>true</c> if the archive is valid, otherwise <c>false</c>.</returns>
        bool TestArchive(string path, string password = null);
    }
}
