/*
 * Reads one snapshot record whose layout is chosen by the owning LogAlarmData's IsLegacyFormat. In
 * the legacy layout all five values are 16-bit, at offsets 0, 2, 4, 6 and 8. Otherwise motor
 * current widens to 32 bits at offset 4, which pushes motor voltage to offset 8 and DC link
 * voltage to offset 10.
 */
namespace App
{
    public class AlarmSnapshot : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot
    {
                /// <summary>
                /// The three layout-dependent properties consult this on every read, so it has to
                /// be non-null for them to work.
                /// </summary>
                private readonly LogAlarmData logData;

        internal AlarmSnapshot(LogAlarmData logData,
            byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
            this.logData = logData;
        }

        public short ExternalReference
        {
            get
            {
                return EndianBitConverter.ReadInt16(payload, offset, isEncoded);
            }
        }

        public short MotorFrequency
        {
            get
            {
                return EndianBitConverter.ReadInt16(payload, offset + 2, isEncoded);
            }
        }

        public int MotorCurrent
        {
            get
            {
                if (!logData.IsLegacyFormat)
                {
                    return EndianBitConverter.ReadInt32(payload, offset + 4, isEncoded);
                }

                // The legacy 16-bit value is sign-extended into the int return type, so negative
                // readings keep their sign.
                return EndianBitConverter.ReadInt16(payload, offset + 4, isEncoded);
            }
        }

        public short MotorVoltage
        {
            get
            {
                if (!logData.IsLegacyFormat)
                {
                    return EndianBitConverter.ReadInt16(payload, offset + 6 + 2, isEncoded);
                }

                return EndianBitConverter.ReadInt16(payload, offset + 6, isEncoded);
            }
        }

        public short DcLinkVoltage
        {
            get
            {
                if (!logData.IsLegacyFormat)
                {
                    return EndianBitConverter.ReadInt16(payload, offset + 8 + 2, isEncoded);
                }

                return EndianBitConverter.ReadInt16(payload, offset + 8, isEncoded);
            }
        }

    }
}
