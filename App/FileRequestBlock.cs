/*
 * Builds the outgoing request that asks the drive for a file, in a fixed 11-byte buffer. The
 * constructor fills the extended header, then writes the request fields at fixed positions after
 * HeaderSize and computes the checksum last. The fields are the identifier (2 bytes), burst count
 * (1), data size per telegram (1) and minimum gap (2). The two-byte fields go through
 * EndianBitConverter with the frame's isEncoded flag, so reads and writes use the same byte order.
 */
using GARDEZO.Core.Transport.FC.FileSystem;
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    public class FileRequestBlock : TelegramFrame, IFileRequestBlock
    {
        private const byte RequestLength = 9;

        private const byte DefaultTelegramsInBurst = 10;

        private const byte MaxFileDataSize = 248;

        public FileRequestBlock(ushort fileIdentifier, byte noOfValues = 1)
            : base(new byte[11], 0, false)
        {
            // The header mode is set first so that the later field writes land in the extended
            // layout.
            Mode = TelegramHeader.HeaderMode.Extended;
            // Length byte of 9 covers the bytes after the first two of the 11-byte buffer (11 - 2
            // = 9).
            payload[1] = 9;
            AddressKind = AddressType.NoBroadcastSmallAddress;
            // The noOfValues argument is stored in the address field, so the default of 1
            // addresses unit 1.
            AddressValue = noOfValues;
            Function = TelegramFrame.FunctionCode.FileRequest;
            FileIdentifier = fileIdentifier;
            NoOfTelegramsInBurst = 10;
            SizeOfFileDataInTelegram = 248;
            MinTimeBetweenTelegrams = 0;
            // Must stay after every field write, because the checksum covers the finished bytes;
            // changing a field later needs another UpdateChecksum call.
            UpdateChecksum();
        }

        public ushort FileIdentifier
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, HeaderSize, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, HeaderSize, value, isEncoded);
            }
        }

        public byte NoOfTelegramsInBurst
        {
            get
            {
                return payload[HeaderSize + 2];
            }
            set
            {
                payload[HeaderSize + 2] = value;
            }
        }

        public byte SizeOfFileDataInTelegram
        {
            get
            {
                return payload[HeaderSize + 3];
            }
            set
            {
                // Values above 248 are clamped, so 250 is stored as 248 and 100 is kept as 100.
                payload[HeaderSize + 3] = ((value <= 248) ? value : ((byte)248));
            }
        }

        public ushort MinTimeBetweenTelegrams
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, HeaderSize + 4, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, HeaderSize + 4, value, isEncoded);
            }
        }
    }
}
