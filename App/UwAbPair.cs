/*
 * Views four bytes of an inherited payload array as two 16-bit words, FirstWord at the inherited
 * offset and SecondWord at offset + 2, each read and written through EndianBitConverter with the
 * inherited isEncoded flag.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class UwAbPair : ProtocolMessageBase, IUWAB
    {
        internal UwAbPair(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Two two-byte words back to back: 2 + 2 = 4 bytes.
        /// </summary>
        internal const int ByteLength = 4;

        #region Members

        public ushort FirstWord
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
        public ushort SecondWord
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
        #endregion
    }
}
