/*
 * Maps typed fields onto the byte buffer held by TelegramHeader, in a fixed block placed right
 * after the header. A 16-bit word at HeaderSize holds a 4-bit command code above a 12-bit
 * parameter index. A 16-bit word at HeaderSize + 2 holds a command sub-code in its high byte and a
 * sub-index in its low byte, and a 32-bit value follows at HeaderSize + 4. Every property reads or
 * writes straight through the buffer using the isEncoded endian flag, so nothing is cached.
 * Setters for packed fields read the whole word first and keep the bits they do not own.
 */
namespace App
{
    public class ParameterTelegram : TelegramHeader
    {
        public ParameterTelegram(int size = 0x0C)
            : base(size)
        {
        }

        public ParameterTelegram(byte[] buffer, int offset = 0, bool bigEndian = false)
            : base(buffer, offset, bigEndian)
        {
        }

        public ushort ParameterIndex
        {
            get { return (ushort)(this.HeaderWord & 0xFFF); }
            // The new index is masked to 12 bits, so 0x1234 is stored as 0x234, and the top nibble
            // keeps the command code.
            set { this.HeaderWord = (ushort)((this.HeaderWord & 0xF000) + (value & 0x0FFF)); }
        }

        public byte SubIndex
        {
            get { return (byte)(this.SubIndexWord & 0x00FF); }
            set { this.SubIndexWord = (ushort)((this.SubIndexWord & 0xFF00) + value); }
        }
        public uint Value
        {
            get { return this.Payload; }
            set { this.Payload = value; }
        }

        public string StringValue
        {
            // The string starts where Value does and spans PayloadLength - 8 bytes, so it shares
            // bytes with Value, FaultCode and any later words it reaches.
            get { return EndianBitConverter.ReadCString(this.payload, this.HeaderSize + 4, this.PayloadLength - 8); }
            set { EndianBitConverter.WriteString(this.payload, this.HeaderSize + 4, value, this.PayloadLength - 8, false); }
        }

        public byte[] StringValueInBytes
        {
            get { return EndianBitConverter.GetSubArray(this.payload, this.HeaderSize + 4, this.PayloadLength - 8); }
            set { EndianBitConverter.WriteBytes(this.payload, this.HeaderSize + 4, value, 0, this.PayloadLength - 8); }
        }

        #region Protected members
        protected byte CommandSubCode
        {
            get { return (byte)((this.SubIndexWord & 0xFF00) >> 8); }
            // The sub-code goes into the high byte and the low byte keeps SubIndex. For example,
            // sub-code 0x05 with sub-index 0x02 gives the word 0x0502.
            set { this.SubIndexWord = (ushort)((this.SubIndexWord & 0x00FF) + ((ushort)value << 8)); }
        }

        protected byte CommandCode
        {
            get { return (byte)((this.HeaderWord & 0xF000) >> 12); }
            // The shift moves the value into bits 12 to 15. After the cast to ushort only its low
            // four bits remain, so 0x1F is stored as 0xF000 alongside the index.
            set { this.HeaderWord = (ushort)((this.HeaderWord & 0x0FFF) + (value << 12)); }
        }

        protected ushort HeaderWord
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize, value, this.isEncoded); }
        }

        protected ushort SubIndexWord
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize + 2, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize + 2, value, this.isEncoded); }
        }

        protected uint Payload
        {
            get { return EndianBitConverter.ReadUInt32(this.payload, this.HeaderSize + 4, this.isEncoded); }
            set { EndianBitConverter.WriteUInt32(this.payload, this.HeaderSize + 4, value, this.isEncoded); }
        }

        protected ushort PayloadWord0
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize + 4, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize + 4, value, this.isEncoded); }
        }

        /// <summary>
        /// FaultCode occupies the second half of the 32-bit Payload, so writing Value also
        /// overwrites it and the reverse.
        /// </summary>
        protected ushort FaultCode
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize + 6, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize + 6, value, this.isEncoded); }
        }


        private ushort ReservedWord0
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize + 8, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize + 8, value, this.isEncoded); }
        }

        private ushort ReservedWord1
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.HeaderSize + 10, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.HeaderSize + 10, value, this.isEncoded); }
        }
        #endregion
    }
}
