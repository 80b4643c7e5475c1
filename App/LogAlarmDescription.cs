/*
 * Reads a variable-length alarm log description. Text and help IDs are 16-bit values at offsets 0
 * and 2, and a metadata byte sits at offset 4. A unit text follows, and its length comes from the
 * low three bits of the metadata byte. TotalLength adds that length to the fixed 5 bytes.
 */
namespace App
{
    public class LogAlarmDescription : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmDescription
    {
        internal LogAlarmDescription(byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
        }

        public ushort TextId
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);
            }
        }

        public ushort HelpId
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);
            }
        }

        public byte MetaData
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 4, isEncoded);
            }
            // Writing this byte also changes the unit text length, and therefore TotalLength and
            // what UnitText reads.
            internal set
            {
                EndianBitConverter.WriteByte(payload, offset + 4, value, isEncoded);
            }
        }

        public string UnitText
        {
            get
            {
                return EndianBitConverter.ReadCString(payload, offset + 5, GetUnitTextLength());
            }
        }


        #region Private Members

        private int GetUnitTextLength()
        {
            // Only bits 0–2 count, so the unit text is 0 to 7 bytes long; for example, MetaData
            // 0x0B gives 3, and TotalLength becomes 8.
            return (byte)(MetaData & 0x7);
        }

        /// <summary>
        /// The total length of the record, including the variable length unit text.
        /// </summary>        
        internal int TotalLength
        {
            get
            {
                return 2 /*TextId*/ +
                    2 /*HelpId*/ +
                    1 /*MetaData*/ +
                    GetUnitTextLength() /*UnitText*/;
            }
        }

        #endregion Private Members
    }
}
