using System;

namespace App {
    /// <summary>
    /// Computes Internet checksum.
    /// <see href="http://tools.ietf.org/html/rfc1071"/>
    /// </summary>
    public static class Checksum2 {
        /// <summary>
        /// Compute the Internet Checksum for a array of data.
        /// </summary>
        /// <param name="data">
        /// Input data.
        /// </param>
        /// <returns>
        /// Computed checksum.
        /// </returns>
        public static UInt16 ComputeChecksum(byte[] data) {
            byte[] temp_buf = null;
            // Checking of length, make it even length. 
            if (data.Length % 2 != 0) {
                // An odd length is padded with one zero byte, since the sum works on 16-bit words;
                // a padded copy is made so the caller's array stays unchanged.
                temp_buf = new byte[data.Length + 1];
                Array.Copy(data, temp_buf, data.Length);
            }
            else {
                temp_buf = data;
            }

            // Computing.
            UInt32 byte_slicer = 0;
            UInt32 csum = 0;
            for (; byte_slicer < temp_buf.Length; byte_slicer += 2) {
                // Words are read with the high byte first, e.g. bytes 01 02 add 0x0102. The 32-bit
                // sum leaves room for carries above 16 bits.
                csum += ((UInt32)temp_buf[byte_slicer] << 8) + temp_buf[byte_slicer + 1];
            }

            // The carries above bit 15 are folded back into the low 16 bits until none remain,
            // giving the one's complement sum.
            while ((csum >> 16) != 0) {
                csum = (csum & 0xffff) + (csum >> 16);
            }
            // An empty array gives a sum of 0 and so returns 0xFFFF.
            return (UInt16)(~csum);
        }
        /// <summary>
        /// Verify the list of bytes against the checksum.
        /// </summary>
        /// <param name="data">
        /// Input bytearray.
        /// </param>
        /// <returns>
        /// Result of checksum verification.
        /// </returns>
        public static bool VerifyChecksum(byte[] data) {
            byte[] temp_buf = null;
            // Checking of length, make it even length. 
            if (data.Length % 2 != 0) {
                temp_buf = new byte[data.Length + 1];
                Array.Copy(data, temp_buf, data.Length);
            }
            else {
                temp_buf = data;
            }

            // Computing checksum for everything.
            UInt32 byte_slicer = 0;
            UInt32 csum = 0;
            for (; byte_slicer < temp_buf.Length; byte_slicer += 2) {
                csum += ((UInt32)temp_buf[byte_slicer] << 8) + temp_buf[byte_slicer + 1];
            }

            // Add the overflow to lower 16-bit.
            while ((csum >> 16) != 0) {
                csum = (csum & 0xffff) + (csum >> 16);
            }
            // A packet that carries its own correct checksum adds up to all ones, so the check
            // needs no separate checksum field.
            if (csum == 0xffff) {
                return true;
            }
            return false;
        }
    }
}
