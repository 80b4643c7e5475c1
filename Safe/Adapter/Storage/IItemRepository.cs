namespace Safe.Adapter.Storage
{
    using System.IO;

    public interface IItemRepository
    {
        IStorageItem Load(string path);

        IStorageItem Load(Stream stream);

        IStorageItem CreateEmpty();

        void Save(string path, IStorageItem item);

        MemoryStream SaveToStream(IStorageItem item);
    }
}
