/*
 * Telegram whose flags byte packs three fields: bit 7 is ToDrive, bits 6-5 are Address and bits
 * 4-0 are RequestId. New telegrams are numbered from a counter shared by all SpsTelegram instances
 * and separate from Telegram's counter.
 */
using System;
using GARDEZO.Core.Transport.DDCP;

namespace App
{
    public class SpsTelegram : TelegramBase, IDDCPSPSTelegram, IDDCPTelegram
    {
        internal static byte requestIdCounter = 1;
        internal byte NextRequestId
        {
            get { return SpsTelegram.requestIdCounter; }
            // Values above 31 wrap to 0, so NextRequestId++ yields 1, 2, ... 31, 0, 1.
            set { SpsTelegram.requestIdCounter = value > 31 ? (byte)0 : value; }
        }

        /// <summary>
        /// Flags 0xA3 decodes as ToDrive true, Address 1, RequestId 3; each setter keeps the other
        /// bits unchanged.
        /// </summary>
        public byte RequestId
        {
            get
            { return (byte)(this.Flags & 0x1F); }
            set //range 0-31
            { this.Flags = (byte)((this.Flags & 0xE0) + ((value & 0x1F))); }
        }

        public bool ToDrive
        {
            get
            { return Convert.ToBoolean((this.Flags & 0x80) >> 7); }
            set
            { this.Flags = (byte)((this.Flags & 0x7F) + (Convert.ToByte(value) << 7)); }
        }

        public byte Address
        {
            get
            { return (byte)((this.Flags & 0x60) >> 5); }
            set
            { this.Flags = (byte)((this.Flags & 0x9F) + ((value & 0x3) << 5)); }
        }

        internal SpsTelegram(byte[] extisting = null, int start = 0, int length = 0, bool isEncoded = true) : base(extisting, start, length, isEncoded)
        {
            if (extisting == null)
            {
                // Only new telegrams get an id; parsed ones keep the id already in their bytes.
                this.RequestId = NextRequestId++;
            }
        }
    }
}
