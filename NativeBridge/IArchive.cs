/*
 * Archive contract: look up, test membership by entry or by path with bytes, remove, list names.
 */
namespace NativeBridge
{
    using System.Collections.Generic;

    public interface IArchive
    {
        IArchiveEntry GetEntry(string entryPath);

        bool Contains(IArchiveEntry entry);

        bool Contains(string entryPath, byte[] content);

        void Remove(string entryPath);

        IList<string> GetEntryNames();
    }
}
