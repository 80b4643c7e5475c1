namespace Safe.Adapter.Storage
{
    public interface IDriveInfoStore
    {
        IDriveInfo GetDriveInfo(string path);

        bool SaveDriveInfo(string path, byte[] driveData, byte[] driveIndex);
    }
}
