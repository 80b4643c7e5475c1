using System;
using GARDEZO.Core.Transport.FC.FileSystem;

namespace App
{
    /// <summary>
    /// Read-only view of a file descriptor: length byte, 16-bit type, 16-bit version, 32-bit size,
    /// then the name from byte 9.
    /// </summary>
    public class FileHeader : ProtocolMessageBase, IFileHeader
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="FileHeader" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="encoded">if set to <c>true</c> [encoded].</param>
        public FileHeader(byte[] data = null, int startIndex = 0, bool encoded = false)
            : base(data, startIndex, encoded)
        {
            
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public byte Length
        {
            get
            {
                return payload[offset];
            }
        }

        public ushort FileType
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 1, isEncoded);
            }
        }

        public ushort Version
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded);
            }
        }

        public uint Size
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 5, isEncoded);
            }
        }

        public string Name
        {
            get
            {
                // The name fills the rest of the record, so Length must be at least 9; e.g. Length
                // 20 gives an 11-byte name field.
                return EndianBitConverter.ReadCString(payload, offset+9, (Length - 9));
            }
        }

    }
}
