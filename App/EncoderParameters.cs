/*
 * Exposes a fixed 9-byte encoder parameter record as typed properties over an inherited payload
 * array. No property keeps a value of its own: each get and set reads or writes the payload at the
 * inherited offset plus a fixed displacement. Every access goes through EndianBitConverter with
 * the inherited isEncoded flag. The internal constructor only hands the payload, start offset and
 * flag to the base class.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    /// <summary>
    /// This structure holds all encoder parameters.
    /// </summary>
    public partial class EncoderParameters : ProtocolMessageBase, IEncoderParameter
    {
        internal EncoderParameters(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Size of the record; the fields below fill it exactly, ending with the two-byte
        /// UsSmoothing at bytes 7 and 8 (7 + 2 = 9).
        /// </summary>
        internal const int ByteLength = 9;

        #region Members

        #region Get the offset depending on the count

        internal int BaseOffset { get { return this.offset; } }

        #endregion
        public byte UbEncType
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
        public byte EnEncSupply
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
        public byte BoEncRefSignal
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);

            }
        }
        /// <summary>
        /// Two-byte value at bytes 3 and 4, so the single-byte field after it starts at offset + 5;
        /// changing this width would shift every later displacement.
        /// </summary>
        public ushort UsEncResolution
        {
            get
            {

                return EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 3, value, isEncoded);

            }
        }
        public byte ProxiNoIncrements
        {
            get
            {

                return EndianBitConverter.ReadByte(payload, offset + 5, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 5, value, isEncoded);
            }
        }
        /// <summary>
        /// Byte 6 has an internal accessor only; it sits between ProxiNoIncrements and UsSmoothing,
        /// which begins at offset + 7.
        /// </summary>
        internal byte ReservedByte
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
        public ushort UsSmoothing
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 7, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 7, value, isEncoded);

            }
        }
        #endregion
    }
}
