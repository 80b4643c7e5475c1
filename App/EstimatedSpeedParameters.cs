/*
 * Maps a 24-byte estimated-speed parameter record onto typed properties that read from and write
 * to an inherited payload array. Four-byte, two-byte and one-byte fields sit back to back at fixed
 * displacements from the inherited offset: 0, 4, 8, 10, 12, 16, 18, 20 and 21. Every access goes
 * through EndianBitConverter with the inherited isEncoded flag, and the class keeps no field of
 * its own for these values.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    /// <summary>
    /// This structure holds all estimated speed parameters.
    /// </summary>
    public partial class EstimatedSpeedParameters : ProtocolMessageBase, IEstimatedSpeedParameter
    {
        internal EstimatedSpeedParameters(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Span claimed for the record; the last accessor reads byte 21, so every property stays
        /// inside these 24 bytes.
        /// </summary>
        internal const int ByteLength = 24;

        #region Members

        #region Get the offset depending on the count

        internal int BaseOffset { get { return this.offset; } }

        #endregion
        public uint CoastStopTime
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset, value, isEncoded);

            }
        }
        public uint RefreshTime
        {
            get
            {

                return EndianBitConverter.ReadUInt32(payload, offset + 4, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 4, value, isEncoded);
            }
        }
        public ushort AllowedError
        {
            get
            {

                return EndianBitConverter.ReadUInt16(payload, offset + 8, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 8, value, isEncoded);
            }
        }
        public ushort DiscrepancyTimeValid
        {
            get
            {

                return EndianBitConverter.ReadUInt16(payload, offset + 10, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 10, value, isEncoded);
            }
        }
        /// <summary>
        /// Four-byte value at bytes 12 to 15, after the two-byte fields at 8 and 10; the gear ratio
        /// words then start at 16.
        /// </summary>
        public uint EncProoftestInterval
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 12, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 12, value, isEncoded);

            }
        }
        /// <summary>
        /// Divider and multiplier are stored as separate two-byte words at offset + 16 and offset +
        /// 18; this class keeps them side by side and does no arithmetic with them.
        /// </summary>
        public ushort GearRatioDivider
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 16, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 16, value, isEncoded);

            }
        }
        public ushort GearRatioMultiplier
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 18, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 18, value, isEncoded);

            }
        }
        /// <summary>
        /// Signed single byte at offset + 20; unlike the unsigned fields it is read with ToSByte
        /// and written with WriteSByte.
        /// </summary>
        public sbyte MaxConsErrCount
        {
            get
            {
                return EndianBitConverter.ToSByte(payload, offset + 20, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteSByte(payload, offset + 20, value, isEncoded);

            }
        }
        /// <summary>
        /// Second signed byte, directly after MaxConsErrCount at offset + 21.
        /// </summary>
        public sbyte ProxiDutyCycle
        {
            get
            {
                return EndianBitConverter.ToSByte(payload, offset + 21, isEncoded);

            }
            set
            {
                EndianBitConverter.WriteSByte(payload, offset + 21, value, isEncoded);

            }
        }
        #endregion
    }
}
