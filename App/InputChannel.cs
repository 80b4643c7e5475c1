/*
 * Unpacks one byte of an inherited payload array into channel settings through RawFlags: bit 0
 * enables the channel, bits 1 and 2 hold a two-bit mode, and bits 5, 6 and 7 are single flags.
 * Every setter clears its own bits and adds the new value shifted into place, leaving the other
 * bits, including 3 and 4, as they were.
 */
using System;
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class InputChannel : ProtocolMessageBase, IInputChannel
    {
        internal InputChannel(byte[] payload, int offset, bool isEncoded)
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

        public InputModeEnum Mode
        {
            get
            {
                return (InputModeEnum)((RawFlags & 0x0006) >> 1);
            }
            set
            {
                // Adding after the clear acts like OR only while the enum value is 0 to 3; for
                // example, RawFlags 0xE1 with Mode 2 gives 0xE1 + 0x04 = 0xE5, and reading back
                // gives (0xE5 & 0x06) >> 1 = 2.
                RawFlags = (byte)((RawFlags & ~0x0006) + (Convert.ToInt32(value) << 1));
            }
        }
        public bool TestPulseUsed
        {
            get
            {
                return Convert.ToBoolean((RawFlags & 0x0020) >> 5);
            }
            set
            {
                RawFlags = (byte)((RawFlags & ~0x0020) + (Convert.ToInt32(value) << 5));
            }
        }

        public bool OffOnFilter
        {
            get
            {
                return Convert.ToBoolean((RawFlags & 0x0040) >> 6);
            }
            set
            {
                RawFlags = (byte)((RawFlags & ~0x0040) + (Convert.ToInt32(value) << 6));
            }
        }

        public bool OnOffFilter
        {
            get
            {
                return Convert.ToBoolean((RawFlags & 0x0080) >> 7);
            }
            set
            {
                RawFlags = (byte)((RawFlags & ~0x0080) + (Convert.ToInt32(value) << 7));
            }
        }

        #endregion
    }
}
