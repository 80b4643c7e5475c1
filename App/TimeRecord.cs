/*
 * Holds a time split into fields read from a 16-byte little-endian block and turns it into an
 * approximate count of seconds.
 */
namespace App {
    using System;
    
    
    public class TimeRecord {
        
        private ushort sec;
        
        private ushort min;
        
        private ushort hour;
        
        private ushort day;
        
        private ushort month;
        
        private ushort year;
        
        private ushort wday;
        
        private short isdst;
        
        /// <summary>
        /// Needs at least 16 bytes; each field is two bytes with the low byte first, so bytes 0x10
        /// and 0x01 at offsets 10 and 11 give Year 272.
        /// </summary>
        public TimeRecord(byte[] data) {
            this.Sec = ((ushort)(((ushort)(data[0] + ((ushort)(data[1] << 8))))));
            this.Min = ((ushort)(((ushort)(data[2] + ((ushort)(data[3] << 8))))));
            this.Hour = ((ushort)(((ushort)(data[4] + ((ushort)(data[5] << 8))))));
            this.Day = ((ushort)(((ushort)(data[6] + ((ushort)(data[7] << 8))))));
            this.Month = ((ushort)(((ushort)(data[8] + ((ushort)(data[9] << 8))))));
            this.Year = ((ushort)(((ushort)(data[10] + ((ushort)(data[11] << 8))))));
            this.Wday = ((ushort)(((ushort)(data[12] + ((ushort)(data[13] << 8))))));
            // Isdst is signed: bytes 0xFF, 0xFF sum to -1, wrap to 65535 as ushort and come back
            // as -1 as short.
            this.Isdst = ((short)(((ushort)(data[14] + ((short)(data[15] << 8))))));
        }
        
        public ushort Sec {
            get {
                return this.sec;
            }
            set {
                this.sec = value;
            }
        }
        
        public ushort Min {
            get {
                return this.min;
            }
            set {
                this.min = value;
            }
        }
        
        public ushort Hour {
            get {
                return this.hour;
            }
            set {
                this.hour = value;
            }
        }
        
        public ushort Day {
            get {
                return this.day;
            }
            set {
                this.day = value;
            }
        }
        
        public ushort Month {
            get {
                return this.month;
            }
            set {
                this.month = value;
            }
        }
        
        public ushort Year {
            get {
                return this.year;
            }
            set {
                this.year = value;
            }
        }
        
        public ushort Wday {
            get {
                return this.wday;
            }
            set {
                this.wday = value;
            }
        }
        
        public short Isdst {
            get {
                return this.isdst;
            }
            set {
                this.isdst = value;
            }
        }
        
        /// <summary>
        /// Adds seconds, minutes, hours, days and years, counting a flat 365 days per year; Month,
        /// Wday and Isdst do not enter the sum.
        /// </summary>
        public long TotalSeconds {
            get {
                long total = 0;

                total += (long)(this.Sec);
                total += (long)(this.Min) * (long)(60);
                total += (long)(this.Hour) * (long)(3600);
                // For Sec 5, Min 2, Hour 1, Day 1 and Year 0, the total is 5 + 120 + 3600 + 86400
                // = 90125.
                total += (long)(this.Day) * (long)(86400);
                // Multiplying by a long keeps the product in 64 bits, and 65535 years give about
                // 2.07e12, well within range.
                total += Convert.ToInt64((this.Year * Convert.ToInt64(31536000)));

                return total;
            }
        }
    }
}
