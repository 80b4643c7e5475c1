using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Transport.FC.Protocol;

namespace GARDEZO.Core.Transport.FC.FileSystem
{
    /// <summary>
    /// Reads files from a drive over FC.
    /// </summary>
    public interface IFcFileSystemService
    {
        bool RequestFileTransfer(ushort fileIdentifier, out byte[] fileData, StatusUpdated status = null);
    }

    public interface IFileHeader
    {
        byte Length { get; }

        ushort FileType { get; }

        ushort Version { get; }

        uint Size { get; }

        string Name { get; }
    }

    /// <summary>
    /// A telegram of the file system.
    /// </summary>
    public interface IFileSystemBlock : ITelegram
    {
    }

    /// <summary>
    /// One block of a file sent by the drive.
    /// </summary>
    public interface IFileBlock
    {
        bool Ok { get; }

        byte TelegramByteLength { get; }

        byte TelegramNumber { get; }

        byte[] FileData { get; }
    }

    /// <summary>
    /// Asks the drive for a file.
    /// </summary>
    public interface IFileRequestBlock : IFileSystemBlock
    {
        ushort FileIdentifier { get; set; }

        byte NoOfTelegramsInBurst { get; set; }

        byte SizeOfFileDataInTelegram { get; set; }

        ushort MinTimeBetweenTelegrams { get; set; }
    }

    /// <summary>
    /// Acknowledges a burst of file blocks.
    /// </summary>
    public interface IReplyToFileBlock : IFileSystemBlock
    {
        byte ErrorCode { get; set; }

        byte FailedTelegramNo { get; set; }
    }
}
