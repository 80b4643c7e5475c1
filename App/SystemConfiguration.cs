/*
 * Exposes a 24-byte system configuration record held in an inherited payload array: two
 * single-byte settings at offset and offset + 1, then the 16 FieldbusAddress bytes at offset + 2
 * through offset + 17. The single-byte settings go through EndianBitConverter with the inherited
 * isEncoded flag.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    /// <summary>
    /// This structure holds all system configuration parameters.
    /// </summary>
    public partial class SystemConfiguration : ProtocolMessageBase, ISystemConfigurationList
    {
        internal SystemConfiguration(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        internal const int ByteLength = 24;

        #region Members

        #region Get the offset depending on the count

        internal int BaseOffset { get { return this.offset; } }

        #endregion
        public byte GatewayUsed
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
        public byte FieldbusType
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
        /// <summary>
        /// Unlike the single-byte fields, these 16 bytes are read with GetSubArray and stored with
        /// WriteBytes, and the isEncoded flag is not passed; the setter gives WriteBytes index 0 of
        /// value and a count of 16.
        /// </summary>
        public byte[] FieldbusAddress
        {
            get
            {
                return EndianBitConverter.GetSubArray(payload, offset + 2, 16);

            }
            set
            {
                EndianBitConverter.WriteBytes(payload, offset + 2, value, 0, 16);

            }
        }
        #endregion
    }
}
