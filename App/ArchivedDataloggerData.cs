/*
 * Packages a datalogger record into one archive. It adds the native bytes of the logged signal
 * data, the metadata and the settings as three named entries, and returns the saved archive as a
 * byte array.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.LoggedData;
using GARDEZO.Core.Datalogger.Metadata;
using GARDEZO.Core.Platform.IO.Compression;

namespace App
{
    class ArchivedDataloggerData : LoggedDataBase
    {
        private readonly ILogger logger;
        private readonly IArchiveFactory archiveFactory;
        public ArchivedDataloggerData(ILogger log, IDataloggerSettings settings, IDataloggerSignalLoggedData signalData, IDataloggerMetaData metaData, IArchiveFactory factory) : base(settings, signalData, metaData)
        {
            logger = log;
            archiveFactory = factory;
        }

        /// <summary>
        /// A new archive is built on every read, so the result reflects the current data, metadata
        /// and settings. Entry names come from encoded strings.
        /// </summary>
        public override byte[] InNativeFormat
        {
            get
            {
                var archive = archiveFactory.CreateArchive();
                archive.AddEntry(EncodedStrings.DecodeString(66939), Data.InNativeFormat);
                archive.AddEntry(EncodedStrings.DecodeString(66962), MetaData.InNativeFormat);
                archive.AddEntry(EncodedStrings.DecodeString(66987),
                    Settings.InNativeFormat);
                return archiveFactory.SaveArchive(archive).ToArray();
            }
        }
    }
}
