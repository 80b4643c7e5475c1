/*
 * Basic telegram whose whole flags byte is the RequestId; new telegrams take ids from a static
 * counter that starts at 1 and wraps from 255 to 0.
 */
using System;
using GARDEZO.Core.Transport.DDCP;

namespace App
{
    public class Telegram : TelegramBase, IDDCPTelegram
    {
        internal static byte requestIdCounter = 1;

        public byte RequestId
        {
            get { return this.Flags; }
            set { this.Flags = (byte)value; }
        }

        internal Telegram(byte[] extisting = null, int start = 0, int length = 0, bool isEncoded = true) : base(extisting, start, length, isEncoded)
        {
            if (extisting == null)
            {
                this.RequestId = requestIdCounter++;
            }
        }
    }
}
