/*
 * Reads a 16-bit count followed by that many 16-bit parameter numbers. The numbers are decoded
 * once in the constructor into an array, while the count is read from the buffer on each access.
 */
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class LcpRestoreListRecord : ProtocolMessageBase, ILcpRestoreList
    {
        private ushort[] parameterNumbers;

        internal LcpRestoreListRecord(byte[] data = null, int startIndex = 0, bool isEncoded = false)
            : base(data, startIndex, isEncoded)
        {
            ParameterNumbers = new ushort[ParameterCount];
            for (int i = 0; i < ParameterCount; i++)
            {
                // Entry i sits after the two count bytes, at offset + 2 + 2*i; with a count of 3
                // the entries start at 2, 4 and 6.
                ParameterNumbers[i] = EndianBitConverter.ReadUInt16(payload, offset + 0 + 2 + 2*i, isEncoded);
            }
        }

        internal int EncodedLength
        {
            // A count of 3 gives 2 + 6 = 8 bytes.
            get { return 0 + 2 + 2*ParameterCount; }
        }

        public ushort ParameterCount
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); }
        }

        /// <summary>
        ///     PARAMETER_NUMBER (0 - 65534)
        /// </summary>
        public ushort[] ParameterNumbers
        {
            get { return parameterNumbers; }
            private set { parameterNumbers = value; }
        }
    }
}
