/*
 * Exposes two named binary entries of an archive container, the drive data and the drive index, as
 * byte-array properties. Reads and writes go through the base class's ReadBytes and WriteBytes,
 * using entry names looked up from the string table. The internal constructor starts a fresh
 * archive with a version 1 descriptor, and the public one wraps an archive that is already open.
 */
namespace Safe.Adapter.Storage
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Text;
    using global::Safe.Adapter.File;
    using global::Safe;
    using global::Archive;
    using ILogger = global::NativeBridge.ILogger;

    #endregion

    public class DriveInfoRecord : StoredFileInfoBase, IDriveInfo
    {
        #region Constants

        protected const string ContainerFileName = "container.bin";
        protected const string DriveInfoFileName = "DriveInfo.xml";

        #endregion

        #region Constructors

        /// <summary>
        /// Builds a new archive through the factory and writes a descriptor with Version 1 into it,
        /// so FormatVersion reads 1 on the new record.
        /// </summary>
        internal DriveInfoRecord(IArchiveFactory storageProvider, ILogger logger)
            : base(storageProvider, new Safe.Adapter.File.SafeFileInfo {Version = 1}, logger) {}

        public DriveInfoRecord(IArchive storage, ILogger logger) 
            : base(storage, logger) {}

        #endregion

        public byte[] DriveData
        {
            // Returns null when the container has no entry under this name.
            get { return ReadBytes(ResourceStrings.GetString(184)); }
            set { WriteBytes(ResourceStrings.GetString(184), value); }
        }

        public byte[] DriveIndex
        {
            get { return ReadBytes(ResourceStrings.GetString(211)); }
            set
            {
                var saved = WriteBytes(ResourceStrings.GetString(211), value);
            }
        }
    }
}
