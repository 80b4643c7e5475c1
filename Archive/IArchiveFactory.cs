using System.IO;
using NativeBridge;

namespace Archive
{
  /// <summary>
  /// Creates, opens and saves archives.
  /// </summary>
  public interface IArchiveFactory
  {
    IArchive CreateArchive();

    IArchive Open(string filePath);

    IArchive Open(string filePath, string archivePassword);

    IArchive Open(IArchiveEntry sourceEntry);

    IArchive Open(IArchiveEntry sourceEntry, string archivePassword);

    IArchive Open(Stream dataStream);

    IArchive Open(Stream dataStream, string archivePassword);

    void Save(string filePath, IArchive sourceArchive);

    void Save(string filePath, string archivePassword, IArchive sourceArchive);

    MemoryStream Save(IArchive sourceArchive);

    MemoryStream Save(IArchive sourceArchive, string archivePassword);
  }
}
