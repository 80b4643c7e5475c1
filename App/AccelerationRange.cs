/*
 * Presents a 12-byte acceleration record inside a payload array as typed properties that read and
 * write the bytes in place through EndianBitConverter, passing the isEncoded flag on every call. A
 * single byte sits at the start and two 32-bit unsigned values at offsets 4 and 8, so nothing is
 * cached and each get sees the current buffer.
 */
using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
    public class AccelerationRange : ProtocolMessageBase, ISAR
    {
        /// <summary>
        /// This constructor adds no check of offset against the array length, so the caller must
        /// leave BlockSize bytes after offset.
        /// </summary>
        internal AccelerationRange(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Accepted memory size
        /// </summary>
        internal const int BlockSize = 12;

        internal int BaseOffset
        {
            get
            {
                return offset;
            }
        }

        /// <summary>
        /// Get or set the Input Select
        /// </summary>
        public byte InputSelect
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Acceleration
        /// </summary>
        public uint Acceleration
        {
            get
            {
                // No accessor here touches bytes 1 to 3, so this value starts at offset + 4;
                // Deceleration at offset + 8 then ends exactly at BlockSize 12.
                return EndianBitConverter.ReadUInt32(payload, offset + 4, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 4, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Deceleration
        /// </summary>
        public uint Deceleration
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 8, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 8, value, isEncoded);
            }
        }
    }
}
