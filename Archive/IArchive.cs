using System.Collections.Generic;
using NativeBridge;

namespace Archive
{
  /// <summary>
  /// An archive whose entries are addressed by their path in the archive.
  /// </summary>
  public interface IArchive
  {
    IArchiveEntry GetEntry(string pathInArchive);

    IList<string> GetPaths();

    bool Add(IArchiveEntry file);

    bool Add(string pathInArchive, byte[] content);

    void Remove(string pathInArchive);
  }
}
