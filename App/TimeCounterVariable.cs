/*
 * Reads and writes a seven-byte time counter inside the payload buffer passed to the constructor,
 * starting at the given offset. Each property maps to a fixed slice: years at bytes 0-1, days at
 * 2-3, then one byte each for hours, minutes and seconds at 4, 5 and 6. Each get and set calls
 * EndianBitConverter with the isEncoded flag.
 */
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;


namespace App
{
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Reference;

    /// <summary>
    /// Represents a Time Counter variable holding
    /// years, days, hours, minutes and seconds
    /// </summary>
    public class TimeCounterVariable : ProtocolMessageBase, ITimeCounterVariable
    {
        internal TimeCounterVariable(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Matches the span the properties touch: 2+2+1+1+1 bytes from offset.
        /// </summary>
        const int BufferSize = 7;

        public ushort Years
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded); }
        }

        /// <summary>
        /// Example: with an offset of 10, Days occupies payload[12] and payload[13].
        /// </summary>
        public ushort Days
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 2, value, isEncoded); }
        }

        public byte Hours
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 4, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + 4, value, isEncoded); }
        }

        public byte Minutes
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 5, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + 5, value, isEncoded); }
        }

        public byte Seconds
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 6, isEncoded); }
            set { EndianBitConverter.WriteByte(payload, offset + 6, value, isEncoded); }
        }
    }
}
