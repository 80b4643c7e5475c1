/*
 * Contract for saving an archive at a relative path through a supplied IArchiveWriter.
 */
namespace NativeBridge
{
    public interface IArchiveSaver
    {
        void SaveArchive(string relativePath, IArchiveWriter writer);
    }
}
