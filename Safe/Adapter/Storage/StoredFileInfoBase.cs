/*
 * Provides a base for items backed by an IArchive, reading and writing named byte entries and
 * keeping a format descriptor as XML in one of them. The descriptor is deserialized from its entry
 * on the first read of FileInfoDocument and then cached. Setting it serializes it and writes the
 * bytes back, and FormatVersion reads Version from it. Subclasses add their own entries through
 * ReadBytes and WriteBytes. The file also holds an attribute type with no members and the
 * SafeFileInfo descriptor, whose only data is an integer version.
 */
namespace Safe.Adapter.Storage
{
    #region Using Directives

    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.IO;
    using Safe.Adapter.File;
    using global::Safe;
    using global::Archive;
    using ILogger = global::NativeBridge.ILogger;
    using System.Linq;
    using System.Text;

    #endregion

    /// <summary>
    /// Base for items kept in an IArchive container. The format descriptor is held both as a parsed
    /// object and as serialized XML bytes in the container.
    /// </summary>
    public abstract class StoredFileInfoBase : IStorageItem
    {
        #region Constants

        protected const string FileInfoFileName = "FileInfo.xml";

        #endregion

        #region Fields

        protected readonly ILogger Logger;
        private readonly IArchive storage;

        /// <summary>
        /// Cache of the parsed descriptor; stays null until a read succeeds or the setter runs.
        /// </summary>
        private Safe.Adapter.File.SafeFileInfo fileInfo;

        #endregion

        #region Constructors

        public StoredFileInfoBase(IArchive storage, ILogger logger)
        {
            this.storage = storage;
            Logger = logger;
        }

        /// <summary>
        /// Creates a new archive and writes the given descriptor into it at once, so the descriptor
        /// entry exists before any subclass entries are added.
        /// </summary>
        internal StoredFileInfoBase(IArchiveFactory storageProvider, Safe.Adapter.File.SafeFileInfo fileInfo, ILogger logger)
            : this(storageProvider.CreateArchive(), logger)
        {
            FileInfoDocument = fileInfo;
        }

        #endregion

        #region Properties

        public int FormatVersion
        {
            // Returns 0 when the descriptor entry is missing or fails to
            // parse, because FileInfoDocument is then null.
            get { return FileInfoDocument?.Version ?? 0; }
        }

        public IArchive Storage
        {
            get { return storage; }
        }

        protected internal Safe.Adapter.File.SafeFileInfo FileInfoDocument
        {
            get
            {
                // Parsing is retried on every read while the cache is null and the entry exists,
                // so a failed parse is logged again each time.
                if (fileInfo == null
                    && FileInfoBytes != null)
                {
                    try
                    {
                        var reader = new System.IO.StreamReader(new System.IO.MemoryStream(FileInfoBytes));
                        fileInfo = (SafeFileInfo)new System.Xml.Serialization.XmlSerializer(typeof(SafeFileInfo)).Deserialize(reader);
                        reader.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // On a parse error, only the exception message is logged and the getter
                        // returns null, which FormatVersion turns into 0.
                        Logger.ErrorFormat(ResourceStrings.GetString(1), ex.Message);
                    }
                }

                return fileInfo;
            }

            private set
            {
                // The cache is set before serializing, so it holds the new value even if writing
                // the bytes fails.
                fileInfo = value;
                try
                {
                    var stream = new MemoryStream();
                    var writer = new System.IO.StreamWriter(stream);
                    // StreamWriter defaults to UTF-8, which the getter's StreamReader reads back.
                    new System.Xml.Serialization.XmlSerializer(typeof(SafeFileInfo)).Serialize(writer, fileInfo);
                    // The writer is flushed first, so no text is left in its buffer when the
                    // bytes are taken.
                    writer.Flush();
                    FileInfoBytes = stream.ToArray();
                    writer.Dispose();
                }
                catch (Exception ex)
                {
                    Logger.Error(ResourceStrings.GetString(84), ex);
                }
            }
        }

        private byte[] FileInfoBytes
        {
            // Returns null when the entry is absent, which leaves FileInfoDocument null.
            get { return ReadBytes(ResourceStrings.GetString(159)); }
            set
            {
                var saved = WriteBytes(ResourceStrings.GetString(159), value);
            }
        }

        #endregion

        #region Methods

        protected bool WriteBytes(string name, byte[] data)
        {
            return Storage.Add(name, data);
        }

        protected byte[] ReadBytes(string name)
        {
            var entry = Storage.GetEntry(name);
            // A missing entry gives null rather than an exception.
            return entry?.Content;
        }

        #endregion
    }

    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {

        }
    }
}

namespace Safe.Adapter.File
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and the public read-write Version
    /// to round-trip this type.
    /// </summary>
    public sealed class SafeFileInfo
    {
        private int version;

        public SafeFileInfo()
        {
        }

        public int Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
