namespace Safe.Adapter.Storage
{
    public interface IDriveInfo
    {
        byte[] DriveData { get; set; }

        byte[] DriveIndex { get; set; }
    }
}
