using System;

namespace App {
    /// <summary>
    /// Protocol packet header for communication over UART.
    /// </summary>
    internal class ImageHeader {
        private bool bigEndian;
        private bool isLegacy;
        private uint length;
        private ushort checksum;
        private ushort minor;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="data">
        /// The byte array that will be converted to structure.
        /// The first two bytes have to be the header (0x484D or 0x4D48).
        /// </param>
        public ImageHeader(byte[] data) {
            // Parsing protocol header (first 2 bytes).
            if (data[0] == 0x4D && data[1] == 0x48) {
                // The standard one.
                bigEndian = false;
            }
            else if (data[0] == 0x48 && data[1] == 0x4D) {
                // Big-endian version, it will be converted to little-endian later.
                bigEndian = true;
            }
            else {
                // Only the two byte orders of the marker are accepted; anything else stops parsing
                // before any further byte is read.
                throw new Exception(
                    string.Format(
                    "Invalid header received {0}{1}. Expect 4D 48 or 48 4D."
                    , data[0].ToString("X2")
                    , data[1].ToString("X2")));
            }

            // Big-endian data to little-endian.
            if (bigEndian) {
                // Fields are swapped in place in the caller's array, so after construction the
                // data no longer matches the bytes as received.
                ByteRangeUtil.ReverseRange(2, 3, data);
            }

            // Parsing of byte structure.
            UInt16 packetType = (UInt16)((data[3]) + (data[2] << 8));
            if (packetType == 1) {
                isLegacy = true;
            }
            else if (packetType == 2) {
                isLegacy = false;
            }
            else {
                throw new Exception(string.Format("Packet type unexpected {0}, expect 1-command or 2-response.", packetType));
            }

            if (isLegacy) {
                if (bigEndian) {
                    // The legacy layout has a 16-bit length at bytes 4 to 5 and the minor field at
                    // bytes 8 to 9; the checksum bytes 6 to 7 are left unswapped.
                    ByteRangeUtil.ReverseRange(4, 5, data);
                    ByteRangeUtil.ReverseRange(8, 9, data);
                }
                // Command
                length = (UInt16)((data[5]) + (data[4] << 8));
                checksum = (UInt16)((data[7]) + (data[6] << 8));
                minor = (UInt16)((data[9]) + (data[8] << 8));
            }
            else {
                if (bigEndian) {
                    // The response layout has a 32-bit length at bytes 4 to 7, the checksum at 8
                    // to 9, and the minor field at 10 to 11.
                    ByteRangeUtil.ReverseRange(4, 7, data);
                    ByteRangeUtil.ReverseRange(10, 11, data);
                }
                // Response
                length = (UInt32)(data[7] + (data[6] << 8) + (data[5] << 16) + (data[4] << 24));
                checksum = (UInt16)((data[9]) + (data[8] << 8));
                minor = (UInt16)((data[11]) + (data[10] << 8));
            }
        }

        /// <summary>
        /// Verify the checksum of the packet and throw exception if it does not match.
        /// </summary>
        /// <param name="packet">
        /// The original packet that this structure had been created with.
        /// </param>
        public void ValidateChecksum(byte[] packet) {
            if (!Checksum2.VerifyChecksum(packet)) {
                // The message computes the checksum over the packet with its checksum field
                // cleared, and the stored value is printed for comparison.
                throw new Exception("Packet corrupted. Received checksum " + ComputeChecksum(packet).ToString() + " instead of " + checksum.ToString() + ".");
            }
        }
        private ushort ComputeChecksum(byte[] packet) {
            if (isLegacy) {
                // For command.
                // Clear the ckecksum before computing checksum. This is set to 0x0000 when compute the checksum in sender-side.
                packet[6] = 0x00;
                packet[7] = 0x00;
            }
            else {
                // For response
                packet[8] = 0x00;
                packet[9] = 0x00;
            }

            return Checksum2.ComputeChecksum(packet);
        }

        /// <summary>
        /// Gets the corresponding value of this property.
        /// </summary>
        public bool BigEndian {
            get {
                return bigEndian;
            }
        }
        /// <summary>
        /// Gets the corresponding value of this property.
        /// </summary>
        public bool IsLegacy {
            get {
                return isLegacy;
            }
        }
        /// <summary>
        /// Gets the corresponding value of this property.
        /// </summary>
        public uint Length {
            get {
                return length;
            }
        }
        /// <summary>
        /// Gets the corresponding value of this property.
        /// </summary>
        public ushort Minor {
            get {
                return minor;
            }
        }
    }
}
