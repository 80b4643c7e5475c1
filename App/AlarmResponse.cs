/*
 * Decodes an alarm status message whose first 16-bit word packs three counts and a rotation flag.
 * The alarm numbers follow as consecutive 16-bit values: trip-lock alarms first, then trip alarms,
 * then warnings. Each list property re-reads the header to find where its block starts, and each
 * call builds a new list.
 */
namespace App
{
    public class AlarmResponse : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.IAlarmResponse
    {
        internal AlarmResponse(byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
        }

        public System.Collections.Generic.IList<ushort> TripLockAlarms
        {
            get
            {
                return ReadAlarmList(2, TripLockCount);
            }
        }

        public System.Collections.Generic.IList<ushort> TripAlarms
        {
            get
            {
                // Trip alarms follow the trip-lock block. For example, header 0x1884 gives counts
                // 3, 2 and 2, so trip-lock alarms occupy bytes 2–7, trip alarms 8–11 and warnings
                // 12–15.
                return ReadAlarmList(2 + (TripLockCount * 2), TripCount);
            }
        }

        public System.Collections.Generic.IList<ushort> Warnings
        {
            get
            {
                return ReadAlarmList(2 + (TripLockCount * 2) + (TripCount * 2), WarningCount);
            }
        }

        public bool MotorRotatingClockwise
        {
            get
            {
                // Bit 0 of the header; a clear bit reads as clockwise, so 0x1884 reports
                // clockwise.
                return (Header & 0x0001) == 0;
            }
        }

        private ushort Header
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset, isEncoded);
            }
        }

        private byte TripLockCount
        {
            get
            {
                // Uses the top five bits; each of the three counts is five bits wide, so each
                // ranges from 0 to 31.
                return (byte)((Header & 0xF800) >> 11);
            }
        }

        private byte TripCount
        {
            get
            {
                return (byte)((Header & 0x07C0) >> 6);
            }
        }

        private byte WarningCount
        {
            get
            {
                return (byte)((Header & 0x003E) >> 1);
            }
        }

        private System.Collections.Generic.IList<ushort> ReadAlarmList(int relativeOffset, byte count)
        {
            System.Collections.Generic.List<ushort> alarms = new System.Collections.Generic.List<ushort>();
            for (int index = 0; index < count; index++)
            {
                alarms.Add(EndianBitConverter.ReadUInt16(payload, offset + relativeOffset + (index * 2), isEncoded));
            }

            return alarms;
        }
    }
}
