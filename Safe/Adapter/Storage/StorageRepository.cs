/*
 * Maps IItemRepository onto an archive factory and a file stream provider. Paths are opened as
 * read streams, streams are opened as archives and wrapped in DriveInfoRecord, and saving hands
 * the record's archive back to the factory, either to a path or into a MemoryStream. CreateEmpty
 * produces a new record with a fresh archive and a version 1 descriptor.
 */
namespace Safe.Adapter.Storage
{
    #region Using Directives

    using System.IO;
    using global::Safe;
    using global::Archive;
    using ILogger = global::NativeBridge.ILogger;

    #endregion

    public class StorageRepository : IItemRepository
    {
        private readonly App.Background.IFileStreamProvider fileSystem;
        private readonly IArchiveFactory storageProvider;
        private readonly ILogger logger;

        public StorageRepository(App.Background.IFileStreamProvider fileSystem, IArchiveFactory storageProvider, ILogger logger) 
        {
            this.fileSystem = fileSystem;
            this.storageProvider = storageProvider;
            this.logger = logger;

        }

        #region Implementation of IItemRepository

        public IStorageItem Load(string path)
        {
            // FileMode.Open requires the file to exist already.
            return Load(fileSystem.OpenStream(path, FileMode.Open, FileAccess.Read));
        }

        public IStorageItem Load(Stream stream)
        {
            var storage = storageProvider.Open(stream);
            // A null archive from the factory yields a null item, which DriveInfoStore then
            // reports as an error.
            if (storage == null) return null;
            var record = new DriveInfoRecord(storage, logger);
            // Every version, including 0 for an unreadable descriptor, is returned as is; callers
            // such as DriveInfoStore check FormatVersion themselves.
            switch (record.FormatVersion)
            {
                case 1:
                    return record;
                default:
                    return record;
            }
        }

        public IStorageItem CreateEmpty()
        {
            return new DriveInfoRecord(storageProvider, logger);
        }

        public void Save(string path, IStorageItem item)
        {
            // Saves whatever entries the item's archive holds at this point, so properties set on
            // the record beforehand are included.
            storageProvider.Save(path, item.Storage);
        }

        public MemoryStream SaveToStream(IStorageItem item)
        {
            return storageProvider.Save(item.Storage);
        }

        #endregion
    }
}
