/*
 * Reads a length-prefixed text from a byte buffer: one count byte at the record's offset, then
 * that many characters of two bytes each, decoded as UTF-16 through Encoding.Unicode.
 */
using System.Text;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class AdditionalTextRecord : ProtocolMessageBase, IAdditionalText
    {
        public AdditionalTextRecord(byte[] data = null, int startIndex = 0, bool isEncoded = false)
            : base(data, startIndex, isEncoded)
        {
        }

        internal int EncodedLength
        {
            // Count byte plus two bytes per character; a count of 5 gives 1 + 10 = 11 bytes.
            get { return 1 + TextLength*2; }
        }

        public byte TextLength
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        public string Text
        {
            get { return Encoding.Unicode.GetString(payload, offset + 1, TextLength*2); }
        }
    }
}
