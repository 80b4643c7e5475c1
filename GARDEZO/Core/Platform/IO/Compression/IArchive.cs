/*
 * In-memory zip archive model. Entries are byte content addressed by their path inside the
 * archive, and can be looked up, added from an entry or raw bytes, removed, or listed by path.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.IO.Compression
{
    [ComVisible(true)]
    public interface IArchiveEntry
    {
        byte[] Content { get; }
        string PathInArchive { get; }
    }

    [ComVisible(true)]
    public interface IArchive
    {
        string ArchiveComment { get; }
        IArchiveEntry GetEntry(string pathInArchive);
        bool AddEntry(IArchiveEntry entry);
        bool AddEntry(string pathInArchive, byte[] entryContent);
        void RemoveEntry(string pathInArchive);
        IList<string> GetEntryList();
    }
}
