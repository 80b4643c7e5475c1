/*
 * Writer contract that creates archives, adds content from a stream, file path or entry, each with
 * a password overload, and saves to a path or a MemoryStream.
 */
namespace NativeBridge
{
    using System.IO;

    public interface IArchiveWriter
    {
        IArchive Create();

        IArchive Add(Stream stream);

        IArchive Add(
            Stream stream
            , string password);

        IArchive Add(string path);

        IArchive Add(string path, string password);

        IArchive Add(IArchiveEntry entry);

        IArchive Add(
            IArchiveEntry entry
            , string password);

        /// <summary>
        /// The password-taking Save puts the password before the archive, unlike the Add and
        /// ToStream overloads.
        /// </summary>
        void Save(string path, IArchive archive);

        void Save(
            string path
            , string password
            , IArchive archive);

        MemoryStream ToStream(IArchive archive);

        MemoryStream ToStream(
            IArchive archive
            , string password);
    }
}
