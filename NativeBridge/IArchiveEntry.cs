/*
 * Archive entry contract exposing its raw bytes and its path inside the archive.
 */
namespace NativeBridge
{
    public interface IArchiveEntry
    {
        byte[] Content { get; }

        string PathInArchive { get; }
    }
}
