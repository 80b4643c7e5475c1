/*
 * Views two consecutive bytes of an inherited payload array as a pair, FirstByte at the inherited
 * offset and SecondByte right after it, each read and written through EndianBitConverter with the
 * inherited isEncoded flag.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class UbAbPair : ProtocolMessageBase, IUBAB
    {
        internal UbAbPair(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Two single-byte fields, so the pair spans exactly two bytes.
        /// </summary>
        internal const int ByteLength = 2;

        #region Members

        public byte FirstByte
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
        public byte SecondByte
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 1, value, isEncoded);
            }
        }
        #endregion
    }
}
