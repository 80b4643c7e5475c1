/*
 * Reads and writes the bit fields of one output-channel byte in an inherited payload array through
 * RawFlags: bit 0 is enable, bits 1 and 2 the mode, bit 3 test-pulse use and bits 4 and 5 the
 * stuck-at-high detection time. Setters clear their field and add the shifted new value, so bits 6
 * and 7 and the other fields keep their state.
 */
using System;
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class OutputChannel : ProtocolMessageBase, IOutputChannel
    {
        internal OutputChannel(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        internal const int ByteLength = 1;

        #region Members

        internal byte RawFlags { get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); } set { EndianBitConverter.WriteByte(payload, offset, value, isEncoded); } }

        public bool Enabled
        {
            get
            {
                return Convert.ToBoolean(RawFlags & 0x01);
            }
            set
            {
                RawFlags = (byte)((RawFlags & ~0x01) + Convert.ToInt32(value));
            }
        }

        public OutputModeEnum Mode
        {
            get
            {
                return (OutputModeEnum)((RawFlags & 0x0006) >> 1);
            }
            set
            {
                RawFlags = (byte)((RawFlags & (~0x0006)) + (Convert.ToInt32(value) << 1));
            }
        }
        public bool UseOutputWithTestPulses
        {
            get
            {
                // Bit 3 is stored inverted: a clear bit means true, so a zeroed byte reports test
                // pulses in use, and the setter writes !value to match.
                return !Convert.ToBoolean((RawFlags & 0x0008) >> 3);
            }
            set
            {
                RawFlags = (byte)((RawFlags & (~0x0008)) + (Convert.ToInt32(!value) << 3));
            }
        }

        public StuckAtHighDetectionTimeEnum StuckAtHighDetectionTime
        {
            get
            {
                return (StuckAtHighDetectionTimeEnum)((RawFlags & 0x0030) >> 4);
            }
            set
            {
                // The enum value must fit in two bits; 0 to 3 lands as 0x00 to 0x30.
                RawFlags = (byte)((RawFlags & (~0x0030)) + (Convert.ToInt32(value) << 4));
            }
        }

        #endregion
    }
}
