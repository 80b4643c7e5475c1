namespace Safe.Adapter.Storage
{
    using global::Archive;

    public interface IStorageItem
    {
        int FormatVersion { get; }

        IArchive Storage { get; }
    }
}
