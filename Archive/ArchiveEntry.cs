using NativeBridge;

namespace Archive
{
  /// <summary>
  /// Represents a file that has been archived.
  /// </summary>
  public class ArchiveEntry : IArchiveEntry
  {
    /// <summary>
    /// No validation is done here. A null path or content is stored as given and is only rejected
    /// later by InMemoryArchive.Add.
    /// </summary>
    private byte[] _content;
    private string _pathInArchive;


    /// <summary>
    /// Initializes a new instance of the ArchiveEntry class.
    /// </summary>
    /// <param name="pathInArchive">The path of the file in the archive.</param>
    /// <param name="content">The content of the file.</param>
    /// <param name="settings">The archive settings.</param>
    public ArchiveEntry(string pathInArchive, byte[] content, ArchiveSettings settings)
    {
      // The settings argument is not kept. The content array is stored by reference, so later
      // changes to it show through this entry.
      PathInArchive = pathInArchive;
      Content = content;
    }

    #region IArchiveEntry implementation

    /// <summary>
    /// Gets the content of the file.
    /// </summary>
    public byte[] Content 
    {
      get
      {
        return _content;
      }
      private set
      {
        _content = value;
      }
    }

    /// <summary>
    /// Gets the path of the file in the archive.
    /// </summary>
    public string PathInArchive 
    {
      get
      {
        return _pathInArchive;
      }
      private set
      {
        _pathInArchive = value;
      }
    }

    #endregion
  }
}
