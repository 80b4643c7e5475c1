/*
 * OpenFile hands back a byte handle that ReadFile, WriteFile and CloseFile take, while the
 * remaining calls work by file or directory name. The length is a ushort, so a single read or
 * write moves at most 65535 bytes, at a uint offset. Every call returns a success flag and reports
 * a byte status.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    /// <summary>
    ///     NX_FILE_SYSTEM_OBJECT interface.
    /// </summary>
    public interface IFileSystemObject
    {
        bool OpenFile(FileOpenMode mode, string fileName, out byte handle, out byte status);

        bool CloseFile(byte handle, out byte status);

        bool ReadFile(byte handle, ushort length, uint offset, out byte[] data, out byte status);

        bool WriteFile(byte handle, ushort length, uint offset, byte[] data, out byte status);

        bool DeleteFile(string fileName, out byte status);

        bool Rename(string oldName, string newName, out byte status);

        bool CopyFile(string source, string destination, out byte status);

        bool DirList(ushort entry, string directory, out string listing, out byte status);

        bool SetFileAttributes(ushort attributes, string name, out byte status);

        bool GetFileAttributes(string name, out byte[] attributes, out byte status);

        bool Login(LoginMode mode, string value, out byte[] attributes, out byte status);

        bool Mkdir(string name, out byte status);

        bool Rmdir(string name, out byte status);
    }

    /// <summary>
    /// Login's mode: UserName = 0 and Password = 1.
    /// </summary>
    public enum LoginMode
    {
        UserName,
        Password
    }
}
