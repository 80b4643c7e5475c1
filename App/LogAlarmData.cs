/*
 * Maps a block of 200 consecutive alarm snapshots into four arrays of 50 each. In buffer order
 * these are most recent long, most recent short, second most recent long and second most recent
 * short. The version decides the snapshot size: 10 bytes below 1.0 and 12 bytes otherwise, so the
 * block spans 2000 or 2400 bytes. Each AlarmSnapshot keeps a reference back to this object and
 * asks IsLegacyFormat on every read, so one version setting governs the whole log.
 */
namespace App
{
    public class LogAlarmData : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.Alarms.ILogAlarmData
    {
                private readonly System.Version version;

                 private readonly System.Version legacyVersionLimit = new System.Version(
            1,
            0);

        internal LogAlarmData(System.Version version,
            byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
            // This must be assigned before the loops, because SnapshotSize reads IsLegacyFormat
            // and therefore this field. The legacyVersionLimit initializer has already run by this
            // point.
            this.version = version;
            MostRecentAlarmLong = new GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[50];
            for (int a = 0; a < 50; a++)
            {
                // Each snapshot receives the constructor's buffer together with the offset and
                // encoding flag already set by the base constructor; snapshot a starts a ×
                // SnapshotSize bytes in.
                MostRecentAlarmLong[a] = new AlarmSnapshot(this,
                    buffer,
                    offset + (a * SnapshotSize),
                    isEncoded);
            }

            MostRecentAlarmShort = new GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[50];
            for (int b = 0; b < 50; b++)
            {
                // This block starts right after the 50 most-recent long snapshots.
                MostRecentAlarmShort[b] = new AlarmSnapshot(this,
                    buffer,
                    offset +
                        (50 * SnapshotSize) +
                        (b * SnapshotSize),
                    isEncoded);
            }

            SecondMostRecentAlarmLong = new GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[50];
            for (int c = 0; c < 50; c++)
            {
                SecondMostRecentAlarmLong[c] = new AlarmSnapshot(this,
                    buffer,
                    offset +
                        (100 * SnapshotSize) +
                        (c * SnapshotSize),
                    isEncoded);
            }

            SecondMostRecentAlarmShort = new GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[50];
            for (int d = 0; d < 50; d++)
            {
                // For example, in the 12-byte layout, entry 3 here lands at offset + 150 × 12 + 3
                // × 12 = offset + 1836.
                SecondMostRecentAlarmShort[d] = new AlarmSnapshot(this,
                    buffer,
                    offset +
                        (150 * SnapshotSize) +
                        (d * SnapshotSize),
                    isEncoded);
            }

        }

                internal bool IsLegacyFormat
        {
            get
            {
                // System.Version compares major, then minor, then further parts, so 0.9 counts as
                // legacy while 1.0 and 2.3 do not.
                return version < legacyVersionLimit;
            }
        }

        private int SnapshotSize
        {
            get
            {
                if (IsLegacyFormat)
                {
                    // This size must agree with AlarmSnapshot's offsets: five 16-bit values in the
                    // legacy layout, or 12 bytes when motor current grows to 32 bits.
                    return 10 /*MostRecentAlarmLog.Snapshot*/;
                }

                return 12 /*MostRecentAlarmLog.Snapshot*/;
            }
        }

                 private GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] mostRecentAlarmLong;


        /// <summary>
        /// Most recent log entries.
        /// </summary>        
                public GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] MostRecentAlarmLong
        {
            get { return mostRecentAlarmLong; }
            private set { mostRecentAlarmLong = value; }
        }
                 private GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] mostRecentAlarmShort;


        /// <summary>
        /// Most recent log entries.
        /// </summary>        
                public GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] MostRecentAlarmShort
        {
            get { return mostRecentAlarmShort; }
            private set { mostRecentAlarmShort = value; }
        }
                 private GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] secondMostRecentAlarmLong;


        /// <summary>
        /// Second Most recent log entries.
        /// </summary>
                public GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] SecondMostRecentAlarmLong
        {
            get { return secondMostRecentAlarmLong; }
            private set { secondMostRecentAlarmLong = value; }
        }
                 private GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] secondMostRecentAlarmShort;


        /// <summary>
        /// Second Most recent log entries.
        /// </summary>
                public GARDEZO.Core.Transport.DDCP.Alarms.IAlarmSnapshot[] SecondMostRecentAlarmShort
        {
            get { return secondMostRecentAlarmShort; }
            private set { secondMostRecentAlarmShort = value; }
        }

    }
}
