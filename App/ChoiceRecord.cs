/*
 * Exposes a choice entry as two 16-bit fields read in place from a byte buffer: Number at the
 * record's offset and TextId two bytes after it.
 */
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class ChoiceRecord : ProtocolMessageBase, IChoice
    {
        internal ChoiceRecord(byte[] data, int startIndex = 0, bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        public ushort Number
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); }
        }

        public ushort TextId
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded); }
        }
    }
}
