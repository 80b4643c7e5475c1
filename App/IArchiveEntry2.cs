/*
 * Contract for an archive entry that exposes its bytes, its path and a path-match test.
 */
namespace App
{
    public interface IArchiveEntry2
    {
        byte[] Content { get; }
        string PathInArchive { get; }
        bool MatchesPath(string path);
    }
}
