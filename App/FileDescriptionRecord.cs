using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Files;

namespace App
{
    /// <summary>
    ///     Description of the file that is to be transfered or has been transfered
    /// </summary>
    public class FileDescriptionRecord : ProtocolMessageBase, IFileDescription
    {
        internal FileDescriptionRecord(byte[] data = null, int startIndex = 0,
            bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        internal int EncodedLength
        {
            // Layout is number (1), type (1), size (4), name length (1), then the name; a 10-byte
            // name gives 1 + 6 + 10 = 17 bytes.
            get { return 1 + 6 + FileNameLength; }
        }

        /// <summary>
        ///     File number (>0) Identifies a file (in the bus system)
        /// </summary>
        public byte FileNumber
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        /// <summary>
        ///     FileType
        /// </summary>
        public FileType FileType
        {
            get { return (FileType) EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); }
        }

        /// <summary>
        ///     File size in byte
        /// </summary>
        public uint FileSize
        {
            // Bytes 2 to 5 after the record start; whether they are read big- or little-endian is
            // left to EndianBitConverter.
            get { return EndianBitConverter.ReadUInt32(payload, offset + 2, isEncoded); }
        }

        /// <summary>
        ///     File name length in byte
        /// </summary>
        public byte FileNameLength
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 6, isEncoded); }
        }

        /// <summary>
        ///     File name. The file name must have a specific name so that the SCU can interpret it. For flash file transfer the
        ///     name depends on the name of the SCU.
        /// </summary>
        public string FileName
        {
            // The name is bounded by the length byte at offset 6, so a name shorter than the field
            // still ends where the length says.
            get { return EndianBitConverter.ReadCString(payload, offset + 7, FileNameLength); }
        }
    }
}
