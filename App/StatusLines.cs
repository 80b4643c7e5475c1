/*
 * Reads three 16-bit status line values at offsets 0, 2 and 4, followed by an optional alarm text.
 * The text length is not read from the buffer; the caller supplies it as a character count when
 * constructing the object.
 */
namespace App
{
    public class StatusLines : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.IStatusLines
    {
                 private readonly byte alarmTextLength;

        public StatusLines(byte alarmTextLength,
            byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
            this.alarmTextLength = alarmTextLength;
        }

        public ushort StatusLine1
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);
            }
        }

        public ushort StatusLine2
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);
            }
        }

        public ushort StatusLine3
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);
            }
        }

        public string AlarmText
        {
            get
            {
                // A length of zero returns null rather than an empty string. Otherwise length × 2
                // bytes from offset 6 are sliced out and decoded as UTF-16 little-endian; for
                // example, 12 characters take bytes 6–29.
                if (alarmTextLength != 0)
                {
                    return System.Text.Encoding.Unicode.GetString(
                        EndianBitConverter.GetSubArray(payload, offset + 6, alarmTextLength * 2),
                        0,
                        alarmTextLength * 2);
                }

                return null;
            }
        }
    }
}
