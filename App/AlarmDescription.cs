/*
 * Reads a fixed six-byte alarm description record: three unsigned 16-bit values at relative
 * offsets 0, 2 and 4. Each value is decoded through EndianBitConverter using the base message's
 * payload, offset and encoding flag. Nothing is cached, so every property read goes back to the
 * buffer.
 */
namespace App
{
    public class AlarmDescription : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.IAlarmDescription
    {
        internal AlarmDescription(byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
        }

                /// <summary>
                /// The sum of the three field widths is 6 bytes, which matches the highest offset
                /// read (4) plus its 2-byte width.
                /// </summary>
                internal static int RecordSize
        {
            get
            {
                return 2 /*AlarmNumber*/ +
                    2 /*TextId*/ +
                    2 /*HelpTextId*/;
            }
        }

        public ushort AlarmNumber
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);
            }
        }

        public ushort TextId
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);
            }
        }

        public ushort HelpTextId
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);
            }
        }

    }
}
