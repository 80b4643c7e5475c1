using System;
using System.Linq;

namespace App {
    /// <summary>
    /// Represents a pair of values parsed from a device response.
    /// </summary>
    public class AddressRange {
        private uint firstValue;
        private uint secondValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="offset">
        /// The offset from the beginning of the response.
        /// </param>
        /// <param name="count">
        /// The number of bytes to read, have to be 4 or 8 bytes.  
        /// </param>
        /// <param name="data">
        /// The full response that was received from the device, will be parsed by this structure.
        /// </param>
        /// <param name="bigEndian">
        /// Endianness flag - <c>false</c> = little endian, <c>true</c> = big endian.
        /// </param>
        public AddressRange(uint offset, uint count, byte[] data, bool bigEndian) {
            // Checking access validity.
            if (count > data.Length) {
                // Out of bound
                throw new System.Exception("There is no enough data received from device!");
            }

            // Array.Copy throws if offset plus count runs past the end of data; the length check
            // above compares count only, not offset plus count.
            byte[] buffer = new byte[count];
            Array.Copy(data, offset, buffer, 0, count);
            switch (count) {
                case 4:
                case 8:
                    if (!bigEndian) {
                        // Little-endian conversion.
                        ByteRangeUtil.ReverseRange(0, count / 2 - 1, buffer);
                        ByteRangeUtil.ReverseRange(count / 2, count - 1, buffer);
                    }
                    if (count == 4) {
                        // Without the reversal the two-byte halves are read as high byte first,
                        // e.g. bytes 12 34 56 78 give 0x1234 and 0x5678.
                        firstValue = (UInt32)((buffer[1]) + (buffer[0] << 8));
                        secondValue = (UInt32)((buffer[3]) + (buffer[2] << 8));
                    }
                    else if (count == 8) {
                        // Each four-byte half is assembled with the high byte first; the shift of
                        // buffer[0] by 24 can set the top bit, which the cast to UInt32 keeps.
                        firstValue = (UInt32)((buffer[3]) + (buffer[2] << 8) + (buffer[1] << 16) + (buffer[0] << 24));
                        secondValue = (UInt32)((buffer[7]) + (buffer[6] << 8) + (buffer[5] << 16) + (buffer[4] << 24));
                    }
                    break;
                default:
                    throw new System.Exception("Only 4 or 8 bytes is supported!");
            }
        }
        /// <summary>
        /// Gets the first value of the represented range.
        /// </summary>
        public uint FirstValue {
            get {
                return firstValue;
            }
        }
        /// <summary>
        /// Gets the second value of the represented range.
        /// </summary>
        public uint SecondValue {
            get {
                return secondValue;
            }
        }
    }
}
