/*
 * Wraps a received file-transfer telegram and reads its fields in place from the shared payload
 * buffer without copying the header. Ok gates FileData: a frame counts only when its function code
 * is FileTelegram and the base validity check passes. The telegram number sits in the first byte
 * after the header, and the file bytes follow it.
 */
using GARDEZO.Core.Transport.FC.FileSystem;

namespace App
{
    public class FileReplyBlock : TelegramFrame, IFileBlock
    {
        public FileReplyBlock(byte[] dataBlock, int byteOffset = 0, bool paddingBit = false)
            : base(dataBlock, byteOffset, paddingBit)
        {
        }

        public bool Ok
        {
            get
            {
                // Both conditions must hold, so a valid frame with any other function code, such
                // as Nack, still reports false.
                if (Function == TelegramFrame.FunctionCode.FileTelegram)
                {
                    return IsValid;
                }
                return false;
            }
        }

        public byte TelegramByteLength
        {
            get
            {
                // The length byte counts bytes after the first two, so adding 2 gives the whole
                // telegram; a length byte of 9 gives 11, the size FileRequestBlock builds.
                return (byte)(payload[offset + 1] + 2);
            }
        }

        public byte TelegramNumber
        {
            get
            {
                return payload[HeaderSize];
            }
        }

        public byte[] FileData
        {
            get
            {
                // Returning null rather than an empty array lets callers tell a rejected frame
                // apart from a frame that carries zero data bytes.
                if (!Ok)
                {
                    return null;
                }
                // Starts one byte past the header to skip the telegram number and takes
                // PayloadLength - 2 bytes.
                return EndianBitConverter.GetSubArray(payload, HeaderSize + 1, PayloadLength - 2);
            }
        }
    }
}
