/*
 * Reads a language entry from a byte buffer: a language number byte, a length byte, then
 * LengthOfText characters stored as two bytes each and decoded as UTF-16 through Encoding.Unicode.
 */
using System.Text;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class LanguageSelectionRecord : ProtocolMessageBase, ILanguageSelectionDescription
    {
        internal LanguageSelectionRecord(byte[] data = null, int startIndex = 0, bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        internal int EncodedLength
        {
            // Number byte, length byte and two bytes per character; LengthOfText 4 gives 1 + 1 + 8
            // = 10 bytes.
            get { return 1 + 1 + LengthOfText*2; }
        }

        /// <summary>
        ///     unique number of the upcoming language
        /// </summary>
        public byte LanguageNumber
        {
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        /// <summary>
        ///     maximum length of text lines in one languange byte in ASCII
        /// </summary>
        public byte LengthOfText
        {
            get { return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); }
        }


        public string LanguageText
        {
            get
            {
                // The text bytes are first copied out starting two bytes after the offset, then
                // decoded from position 0 of that copy.
                return Encoding.Unicode.GetString(EndianBitConverter.GetSubArray(payload, offset + 1 + 1, LengthOfText*2), 0, LengthOfText*2);
            }
        }
    }
}
