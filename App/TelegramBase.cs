/*
 * Gives typed access to a telegram laid out in payload from offset. Flags sit at byte 0, a 16-bit
 * Length at 1, the message type at 3 and the type header at 4. Data starts at byte 5, and the CRC
 * is the last byte within Length. Every field goes through EndianBitConverter with isEncoded.
 */
using System;

namespace App
{
    public abstract class TelegramBase : ProtocolMessageBase
    {
        /// <summary>
        /// Five header bytes plus the trailing CRC byte, so the data length is Length - 6; Length 6
        /// means no data.
        /// </summary>
        protected const int HeaderLength = 6;

        protected byte Flags
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset, value, isEncoded); }
        }

        public ushort Length
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 1, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 1, value, isEncoded); }
        }
        public byte MessageType
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded); }
        }
        public byte TypeHeader
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 4, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + 4, value, isEncoded); }
        }
        public byte[] MessageData
        {
            get { return EndianBitConverter.GetSubArray(payload, offset + 5, Length - HeaderLength); }
            set { EndianBitConverter.WriteBytes(payload, offset + 5, value, 0, Length - HeaderLength); }
        }
        public byte Crc
        {
            // The position depends on Length, so Length must be set before the CRC is read or
            // written.
            get { return EndianBitConverter.ReadByte(payload, offset + Length - 1, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + Length - 1, value, isEncoded); }
        }

        public byte[] AsBinary
        {
            get { return EndianBitConverter.GetSubArray(payload, offset, Length); }
        }
        /// <summary>
        /// The CRC covers only MessageData, not the header bytes.
        /// </summary>
        public byte CalculateCrc()
        {
            return CrcCalculator.CalculateByte(MessageData);
        }

        protected TelegramBase(byte[] extisting = null, int start = 0, int length = 0, bool isEncoded = true) : base(extisting, start, length, isEncoded)
        {
        }
    }
}
