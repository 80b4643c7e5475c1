using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Background;
using NativeBridge;

namespace Archive
{
  /// <summary>
  /// Creates archives using SharpZipLib as its compression and extraction library.
  /// </summary>
  public class ZipArchiveFactory : IArchiveFactory
  {
    #region Fields

    private readonly IFileStreamProvider _source;
    private readonly ArchiveSettings _settings;

    #endregion


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the ZipArchiveFactory class.
    /// </summary>
    /// <param name="source">The source used to open archive streams by path.</param>
    /// <param name="settings">The archive settings.</param>
    public ZipArchiveFactory(
      IFileStreamProvider source,
      ArchiveSettings settings)
    {
      _source = source;
      _settings = settings;
    }

    #endregion


    #region IArchiveFactory implementation

    /// <summary>
    /// Creates an empty in-memory archive.
    /// </summary>
    /// <returns>Returns an empty in-memory archive.</returns>
    public IArchive CreateArchive()
    {
      return new InMemoryArchive(_settings, null);
    }

    /// <summary>
    /// Creates a new in-memory archive containing the files contained in the specified file path.
    /// </summary>
    /// <param name="filePath">The file path of the archive.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(string filePath)
    {
      return Open(filePath, (string)null);
    }

    /// <summary>
    /// Creates a new in-memory archive containing the files contained in the specified file path.
    /// </summary>
    /// <param name="filePath">The file path of the archive.</param>
    /// <param name="archivePassword">The password used to protect it.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(string filePath, string archivePassword)
    {
      // Only null is rejected here. An empty path is passed on to the source, unlike Save, which
      // rejects it.
      if (filePath == null)
      {
        throw new ArgumentNullException(ResourceStrings.GetString(28));
      }
      try
      {
        return InternalCreateFromStream(_source.OpenStream(filePath, FileMode.Open), archivePassword);
      }
      catch (UnauthorizedAccessException)
      {
        // Only an access denial triggers this second, read-only attempt. Other errors from the
        // first open propagate.
        return InternalCreateFromStream(_source.OpenStream(filePath, FileMode.Open, FileAccess.Read), archivePassword);
      }
    }

    /// <summary>
    /// Creates a new in-memory archive from the content of the specified archived file.
    /// </summary>
    /// <param name="sourceEntry">The archived file containing the archive.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(IArchiveEntry sourceEntry)
    {
      return Open(sourceEntry, (string)null);
    }

    /// <summary>
    /// Creates a new in-memory archive from the content of the specified archived file.
    /// </summary>
    /// <param name="sourceEntry">The archived file containing the archive.</param>
    /// <param name="archivePassword">The password used to protect it.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(IArchiveEntry sourceEntry, string archivePassword)
    {
      if (sourceEntry == null)
      {
        throw new ArgumentNullException(ResourceStrings.GetString(37));
      }
      // Wraps the entry's bytes without copying them. The stream is read-only, so the entry cannot
      // be changed through it.
      return InternalCreateFromStream(new MemoryStream(sourceEntry.Content, false), archivePassword);
    }

    /// <summary>
    /// Creates a new in-memory archive containing the files contained in the specified data stream.
    /// </summary>
    /// <param name="dataStream">The binary stream.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(Stream dataStream)
    {
      return Open(dataStream, (string)null);
    }

    /// <summary>
    /// Creates a new in-memory archive containing the files contained in the specified data stream.
    /// </summary>
    /// <param name="dataStream">The binary stream.</param>
    /// <param name="archivePassword">The password used to protect it.</param>
    /// <returns>Returns a new in-memory archive.</returns>
    public IArchive Open(Stream dataStream, string archivePassword)
    {
      return InternalCreateFromStream(dataStream, archivePassword);
    }

    /// <summary>
    /// Writes the specified archive to the specified file path.
    /// </summary>
    /// <param name="filePath">The destination file path.</param>
    /// <param name="sourceArchive">The source archive.</param>
    public void Save(string filePath, IArchive sourceArchive)
    {
      Save(filePath, (string)null, sourceArchive);
    }

    /// <summary>
    /// Writes the specified archive to the specified file path.
    /// </summary>
    /// <param name="filePath">The destination file path.</param>
    /// <param name="archivePassword">The archive destination password.</param>
    /// <param name="sourceArchive">The source archive.</param>
    public void Save(string filePath, string archivePassword, IArchive sourceArchive)
    {
      if (string.IsNullOrEmpty(filePath))
      {
        throw new ArgumentException(ResourceStrings.GetString(28));
      }
      if (sourceArchive == null)
      {
        throw new ArgumentNullException(ResourceStrings.GetString(48));
      }
      // WriteArchive closes the stream it is given, so the file handle is released when this call
      // returns.
      WriteArchive(_source.OpenStream(filePath, FileMode.Create), archivePassword, sourceArchive);
    }

    /// <summary>
    /// Writes the specified archive to a new memory stream.
    /// </summary>
    /// <param name="sourceArchive">The source archive.</param>
    /// <returns>Returns a memory stream containing the archive data.</returns>
    public MemoryStream Save(IArchive sourceArchive)
    {
      return Save(sourceArchive, (string)null);
    }

    /// <summary>
    /// Writes the specified archive to a new memory stream.
    /// </summary>
    /// <param name="sourceArchive">The source archive.</param>
    /// <param name="archivePassword">The archive destination password.</param>
    /// <returns>Returns a memory stream containing the archive data.</returns>
    public MemoryStream Save(IArchive sourceArchive, string archivePassword)
    {
      if (sourceArchive == null)
      {
        throw new ArgumentNullException(ResourceStrings.GetString(48));
      }
      var memoryStream = new MemoryStream();
      WriteArchive(memoryStream, archivePassword, sourceArchive);
      // WriteArchive closes memoryStream. ToArray still works after closing, and the copy gives
      // the caller an open stream positioned at 0.
      return new MemoryStream(memoryStream.ToArray());
    }

    /// <summary>
    /// Writes a full archive containing the files contained in the specified archive.
    /// </summary>
    /// <param name="destinationStream">The destination stream.</param>
    /// <param name="archivePassword">The archive destination password.</param>
    /// <param name="sourceArchive">The source archive.</param>
    private void WriteArchive(Stream destinationStream, string archivePassword, IArchive sourceArchive)
    {
      using (var outputStream = new ZipOutputStream(destinationStream))
      {
        // Compression level 3 on the 0–9 scale favours speed over size.
        outputStream.SetLevel(3);
        // A null password writes unencrypted entries.
        if (archivePassword != null)
        {
          outputStream.Password = archivePassword;
        }
        foreach (var filePathInArchive in sourceArchive.GetPaths())
        {
          var file = sourceArchive.GetEntry(filePathInArchive);

          // Every entry is stamped with the time of saving. Timestamps read from a source zip are
          // not kept.
          var entry = new ZipEntry(file.PathInArchive)
          {
            DateTime = DateTime.Now
          };

          outputStream.PutNextEntry(entry);

          StreamUtils.Copy(new MemoryStream(file.Content), outputStream, new byte[4096]);

          outputStream.CloseEntry();
        }

        // Makes closing the zip stream also close destinationStream, so callers must not reuse
        // that stream afterwards.
        outputStream.IsStreamOwner = true;
        outputStream.Close();
      }
    }

    /// <summary>
    /// Creates a new in-memory archive using the specified data stream.
    /// </summary>
    /// <param name="dataStream">The binary stream containing the archive data.</param>
    /// <param name="archivePassword">The password used to protect it.</param>
    /// <returns>Returns a new archive.</returns>
    private IArchive InternalCreateFromStream(Stream dataStream, string archivePassword = null)
    {
      // Create and open a new ZIP file

      List<IArchiveEntry> files = new List<IArchiveEntry>();
      ZipFile zf = null;
      try
      {
        // ZipFile reads the central directory, so the stream must be seekable.
        zf = new ZipFile(dataStream);
        // The password must be set before entries are read, or encrypted entries cannot be
        // decrypted.
        if (archivePassword != null)
        {
          zf.Password = archivePassword;
        }

        foreach (ZipEntry ze in zf)
        {
          // Directory entries are dropped, so empty folders are lost when an archive is read and
          // saved again.
          if (!ze.IsFile)
          {
            // Ignore directories
            continue;
          }

          var ms = new MemoryStream();
          StreamUtils.Copy(zf.GetInputStream(ze), ms, new byte[4096]);

          // The zip entry name, including any folder part, becomes the path in the archive.
          files.Add(new ArchiveEntry(ze.Name, ms.ToArray(), _settings));
        }
        return new InMemoryArchive(_settings, files);
      }
      finally
      {
        if (zf != null)
        {
          // Runs even when reading an entry fails, for example because of a wrong password.
          zf.Close(); // Ensure we release resources
        }
      }
    }

    #endregion
  }
}
