/*
 * Loads and saves drive info records at a path through an item repository. GetDriveInfo accepts an
 * item only if its descriptor version is 1 or more, and otherwise logs a formatted error naming
 * the path. SaveDriveInfo fills a new empty record with both byte arrays and hands it to the
 * repository to persist.
 */
namespace Safe.Adapter.Storage
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Text;
    using global::Safe;
    using global::Archive;
    using ILogger = global::NativeBridge.ILogger;
    using global::Safe.Adapter.File;

    #endregion

    public class DriveInfoStore : IDriveInfoStore
    {
        private readonly IItemRepository repository;
        private readonly ILogger logger;

        public DriveInfoStore(IItemRepository repository, ILogger logger)
        {
            this.repository = repository;
            this.logger = logger;
        }

        public IDriveInfo GetDriveInfo(string path)
        {
            var item = repository.Load(path);
            // A version of 0 means the descriptor was missing or unreadable, so such items fall
            // through to the error path, as does a null item.
            if (item != null && item.FormatVersion >= 1)
            {
                // The cast yields null when the repository returns some other IStorageItem type.
                return item as DriveInfoRecord;
            }
            logger.ErrorFormat(ResourceStrings.GetString(238), path);
            return null;
        }

        public bool SaveDriveInfo(string path, Byte[] driveData, Byte[] driveIndex)
        {
            // If CreateEmpty returns something other than a DriveInfoRecord, nothing is saved and
            // the method returns false.
            var record = repository.CreateEmpty() as DriveInfoRecord;
            if (record != null)
            {
                var data = driveData;
                record.DriveData = data;
                record.DriveIndex = driveIndex;
                repository.Save(path, record);
                return true;
            }

            return false;
        }
    }
}
