/*
 * Holds one outer-layer frame and turns it into bytes: type, level, a two-byte big-endian data
 * length, the data, then a one-byte checksum. The Checksum property rebuilds that byte form each
 * time it is read and returns its last byte.
 */
using System;
using GARDEZO.Core.Transport.Mboot.Protocol;
using GARDEZO.Communication.Mboot.Transport.Utils;

namespace App
{
    /// <summary>
    /// Transport frame is the outer protocol layer, it holds type, level and data.
    /// </summary>
    
    public class TransportFrame : ITransportFrame
    {
        #region Fields

        private readonly byte type;

        private readonly byte level;

        private readonly byte[] data;

        #endregion

        #region Constructors

        public TransportFrame(byte type, byte level, byte[] data)
        {
            this.type = type;
            this.level = level;
            this.data = data;
        }

        #endregion

        #region IBaseFrame Members

        public byte[] GetFrameAsByteArray()
        {
            uint i = 0;
            ushort dataLength = (ushort)(Data.Length);

            // Four header bytes plus one trailing checksum byte, so 300 data bytes give a 305-byte
            // array.
            byte[] buffer = new byte[4 + dataLength + 1]; // frame length + CRC

            buffer[i++] = Type;
            buffer[i++] = Level;
            // The length goes out high byte first, so 300 is written as 0x01 then 0x2C.
            buffer[i++] = (byte)(dataLength >> 8);
            buffer[i++] = (byte)(dataLength);

            for (int j = 0; j < dataLength; j++)
            {
                buffer[i++] = Data[j];
            }

            // The checksum covers every byte before the last slot, so it can only be computed
            // after the header and data are in place.
            buffer[i] = App.Checksum.ComputeChecksum(buffer, (uint)(buffer.Length - 1));

            return buffer;
        }

        public byte Type
        {
            get { return type; }
        }

        public byte Level
        {
            get { return level; }
        }

        public byte[] Data
        {
            get { return data; }
        }

        public uint Checksum
        {
            get
            {
                // The frame is rebuilt on every read, so the result follows whatever the Data
                // array holds at that moment.
                byte[] buffer = this.GetFrameAsByteArray();
                return buffer[buffer.Length - 1];

            }
        }
        #endregion
    }
}
