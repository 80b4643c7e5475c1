/*
 * Gives typed access to an 11-byte FParameters record inside an inherited payload array: three
 * two-byte words at offset, offset + 2 and offset + 4, then a single byte at offset + 6. Reads and
 * writes pass through EndianBitConverter with the inherited isEncoded flag, and the class keeps no
 * values of its own.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class FParameters : ProtocolMessageBase, IFParameter
    {
        internal FParameters(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        internal const int ByteLength = 11;

        #region Members

        #region Get the offset depending on the count

        /// <summary>
        /// Exposes the inherited start offset inside the assembly; every property below adds its
        /// displacement to this value.
        /// </summary>
        internal int BaseOffset { get { return this.offset; } }

        #endregion
        public ushort FParSourceAdd
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded);

            }
        }
        public ushort FParDestAdd
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 2, value, isEncoded);

            }
        }
        public ushort FParWdTime
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 4, value, isEncoded);

            }
        }
        /// <summary>
        /// Single byte at offset + 6, directly after the three two-byte words (2 + 2 + 2 = 6).
        /// </summary>
        public byte FParSil
        {
            get
            {

                return EndianBitConverter.ReadByte(payload, offset + 6, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 6, value, isEncoded);
            }
        }
        #endregion
    }
}
