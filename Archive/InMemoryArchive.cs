using System.Collections.Generic;
using System.Linq;
using NativeBridge;

namespace Archive
{
  /// <summary>
  /// Represents an archive that is held in memory.
  /// </summary>
  public class InMemoryArchive : IArchive
  {
    #region Fields

    private readonly ArchiveSettings _settings;
    /// <summary>
    /// Keyed by PathInArchive with the default ordinal, case-sensitive comparer, so "a.txt" and
    /// "A.txt" are distinct entries.
    /// </summary>
    private readonly Dictionary<string, IArchiveEntry> _archiveFiles = new Dictionary<string, IArchiveEntry>();

    #endregion


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the InMemoryArchive class.
    /// </summary>
    /// <param name="settings">The archive settings.</param>
    /// <param name="archiveFiles">The initial entries of the archive.</param>
    public InMemoryArchive(ArchiveSettings settings, IList<IArchiveEntry> archiveFiles = null)
    {
      _settings = settings;
      if (archiveFiles == null)
      {
        return;
      }
      foreach (var archiveFile in archiveFiles)
      {
        // Unlike Add, a duplicate path in the initial list throws instead of replacing the earlier
        // entry.
        _archiveFiles.Add(archiveFile.PathInArchive, archiveFile);
      }
    }


    #endregion


    #region IArchive implementation

    /// <summary>
    /// Returns the file with the specified archived path, or null if the archive does not contain a file with the specified path.
    /// </summary>
    /// <param name="pathInArchive">The file path in the archive.</param>
    /// <returns>Returns the file with the specified archived path, or null if the archive does not contain a file with the specified path.</returns>
    public IArchiveEntry GetEntry(string pathInArchive)
    {
      // A null or empty path throws. A path that is merely absent returns null.
      if (string.IsNullOrEmpty(pathInArchive))
      {
        throw new System.ArgumentException(ResourceStrings.GetString(1));
      }
      if (!_archiveFiles.Keys.Contains(pathInArchive))
      {
        return null;
      }
      return _archiveFiles[pathInArchive];
    }

    /// <summary>
    /// Returns the paths of all files in the archive.
    /// </summary>
    /// <returns>Returns the paths of all files in the archive.</returns>
    public IList<string> GetPaths()
    {
      // Returns a copy of the keys, so callers may add or remove entries while iterating. No
      // particular order is guaranteed.
      return _archiveFiles.Keys.ToArray();
    }

    /// <summary>
    /// Inserts or updates a file in the archive with the specified archived path.
    /// </summary>
    /// <param name="file">The file to update.</param>
    public bool Add(IArchiveEntry file)
    {
      // Invalid entries are rejected by returning false, not by throwing. An empty content array
      // is accepted.
      if (file == null ||
        string.IsNullOrEmpty(file.PathInArchive) ||
        file.Content == null)
      {
        return false;
      }

      // An existing entry with the same path is replaced, so the last one added wins.
      if (_archiveFiles.Keys.Contains(file.PathInArchive))
      {
        _archiveFiles.Remove(file.PathInArchive);
      }
      _archiveFiles.Add(file.PathInArchive, file);
      return true;
    }

    /// <summary>
    /// Inserts or updates a file in the archive with the specified archived path and content.
    /// </summary>
    /// <param name="pathInArchive">The file path in the archive to recreate.</param>
    /// <param name="content">The content of the archived file.</param>
    public bool Add(string pathInArchive, byte[] content)
    {
      return Add(new ArchiveEntry(pathInArchive, content, _settings));
    }


    /// <summary>
    /// Deletes the file with the specified archived path.
    /// </summary>
    /// <param name="pathInArchive">The file path in the archive.</param>
    public void Remove(string pathInArchive)
    {
      // Removing a path that is not present does nothing.
      if (_archiveFiles.Keys.Contains(pathInArchive))
      {
        _archiveFiles.Remove(pathInArchive);
      }
    }

    #endregion
  }
}
