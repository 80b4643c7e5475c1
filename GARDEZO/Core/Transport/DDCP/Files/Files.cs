namespace GARDEZO.Core.Transport.DDCP.Files
{
    public interface IFileDescription
    {
        byte FileNumber { get; }

        FileType FileType { get; }

        uint FileSize { get; }

        byte FileNameLength { get; }

        string FileName { get; }
    }

    public interface IFileTransferData
    {
        uint Size { get; }

        byte[] FileData { get; }

        bool Eot { get; }

        byte Crc { get; }
    }
}
