/*
 * Computes a 16-bit CRC over a byte buffer in one of two table-driven forms, and also a one-byte
 * checksum. The constructor stores the variant, chooses the polynomial and fills a 256-entry
 * table. ComputeCrc then indexes that table once per data byte, so an instance needs the
 * CrcVariant constructor before it computes CRCs. Both public methods rethrow any failure as an
 * Exception whose message ends with the inner message.
 */
namespace App
{
    /// <summary>
    /// Computes 16-bit cyclic redundancy check (CRC).
    /// </summary>
    public class Crc16
    {
        /// <summary>
        /// Each value is stored as an int in variant and matched in ComputeCrc as 0 and 1, so Ccitt
        /// must keep its implicit value of 1.
        /// </summary>
        public enum CrcVariant
        {
            Ibm = 0,
            Ccitt 
        }

        public enum SeedValue
        {
            Zero = 0,
            Ones = 0xffff,
            Alternate = 7439
        }

        #region Member variables

        int variant;
        ushort polynomial;
        /// <summary>
        /// Holds 256 precomputed per-byte remainders, one for each possible index byte.
        /// </summary>
        ushort[] table;
        /// <summary>
        /// Starting register for the CCITT path only; it is set by BuildTable(SeedValue).
        /// </summary>
        ushort initialValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public Crc16()
        {
        }

        /// <summary>
        /// Creates an instance with the specified parameters.
        /// </summary>
        /// <param name="type">The type.</param>
        public Crc16(CrcVariant type)
        {
            variant = (int)type;

            switch (type)
            {
                case CrcVariant.Ibm:
                    {
                        // 0xA001 is the bit-reversed form of 0x8005, which matches the
                        // right-shifting table from BuildTable() and the register that starts at
                        // 0.
                        polynomial = 0xA001;
                        table = new ushort[256];
                        BuildTable();
                        break;
                    }
                case CrcVariant.Ccitt:
                    {
                        polynomial = 0x1021;
                        table = new ushort[256];
                        // CCITT uses the unreflected 0x1021 with a left-shifting table and a
                        // register that starts at 0xFFFF.
                        BuildTable(SeedValue.Ones);
                        break;
                    }
                default:
                    {
                        throw new System.Exception(EncodedStrings.DecodeString(76140));
                    }
            }

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the low-bit-first table: each byte value gets eight steps, and the polynomial is
        /// XORed in whenever the low bit of value XOR the remaining input is set. For i = 1 the
        /// first step gives 0xA001 and the eighth leaves 0xC0C1.
        /// </summary>
        private void BuildTable()
        {
            for (ushort i = 0; i < table.Length; i++)
            {
                ushort value = 0;
                ushort temp = i;
                
                for (byte j = 0; j < 8; j++)
                {
                    if (((value ^ temp) & 0x0001) != 0)
                    {
                        value = (ushort)((value >> 1) ^ polynomial);
                    }
                    else
                    {
                        value >>= 1;
                    }
                    temp >>= 1;
                }

                table[i] = value;
            }
        }

        /// <summary>
        /// Builds the high-bit-first table with the byte placed in the top eight bits. For i = 1
        /// the set bit reaches 0x8000 only on the eighth step, so table[1] is 0x1021.
        /// </summary>
        private void BuildTable(SeedValue seed)
        {
            initialValue = (ushort)seed;

            for (int i = 0; i < table.Length; i++)
            {
                ushort value = 0;
                ushort temp = (ushort)(i << 8);
                for (int j = 0; j < 8; j++)
                {
                    if (((value ^ temp) & 0x8000) != 0)
                    {
                        value = (ushort)((value << 1) ^ polynomial);
                    }
                    else
                    {
                        value <<= 1;
                    }
                    temp <<= 1;
                }
                table[i] = value;
            }
        }

        private ushort ComputeCrc(byte[] data, int length)
        {
            ushort crc = 0;

            switch (variant)
            {
                // CRC16-IBM
                case 0:
                    {
                        crc = 0;
                        for (int i = 0; i < length; i++)
                        {
                            // The byte cast keeps the low 8 bits of crc XOR data, which are the
                            // bits a right shift drops.
                            byte index = (byte)(crc ^ data[i]);
                            crc = (ushort)((crc >> 8) ^ table[index]);
                        }
                        break;
                    }
                // CRC16-CCITT
                case 1:
                    {
                        crc = initialValue;
                        for (int i = 0; i < length; i++)
                        {
                            // The top register byte XOR the data byte picks the entry, and the
                            // ushort cast drops the bits shifted out by crc << 8.
                            crc = (ushort)((crc << 8) ^ table[((crc >> 8) ^ data[i]) & 0xff]);
                        }
                        break;
                    }
            }

            return crc;
        }

        #endregion

        /// <summary>
        /// Computes CRC using the provided data array. CRC parameters are normally those used to instantiate the class.
        /// </summary>
        /// <param name="data">The data buffer.</param>
        /// <param name="length">The number of bytes to be included in computing CRC.</param>
        /// <returns>The CRC as two bytes, high byte first.</returns>
        public byte[] ComputeCrcBytes(byte[] data, int length)
        {
            try
            {
                byte[] hash = null;
                ushort crc = 0;
                crc = ComputeCrc(data, length);
                
                // The result is high byte first, so 0x29B1 becomes {0x29, 0xB1}.
                byte[] crcarr = {(byte)(crc >> 8), (byte)(crc & 0xff)};

                hash=crcarr;

                return hash;
            }
            catch (System.Exception ex)
            {
                // A buffer shorter than length ends up here; only the original message survives,
                // not the exception type.
                throw new System.Exception(EncodedStrings.DecodeString(76093) + ex.Message);
            }
        }

        /// <summary>
        /// Computes a one-byte checksum: the complement of the low byte of the sum of the bytes.
        /// </summary>
        /// <param name="data">The data buffer.</param>
        /// <param name="length">The number of bytes to be included in computing the checksum.</param>
        /// <returns></returns>
        public byte ComputeChecksum(byte[] data, int length)
        {
            try
            {
                int crc = 0;

                for (int i = 0; i < length; i++)
                {
                    crc += data[i];
                }

                // The int sum is cut to its low byte and then inverted: bytes 0xFF and 0x02 sum to
                // 0x101, which gives 0x01 and then 0xFE.
                return (byte)((byte)crc ^ 0xFF);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(EncodedStrings.DecodeString(76093) + ex.Message);
            }
        }
    }
}
