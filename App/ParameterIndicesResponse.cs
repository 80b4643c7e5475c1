using GARDEZO.Core.Transport.DDCP.DataModel;
using System;
using System.Collections;

namespace App
{
    /// <summary>
    /// Byte indices 0 to 2 make up the Parameter Indices Header followed by parameter binary array bytes.
    /// </summary>
    public class ParameterIndicesResponse : ProtocolMessageBase, IParameterIndices
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterIndicesResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterIndicesResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// Bytes this reply takes in the stream. Only when ErrorCode is 0xFF do the count byte and
        /// the bit array follow, so 2 + BitArrayLength; any other code leaves the error byte alone.
        /// </summary>
        internal int DataLength { get { if (ErrorCode == 0xFF) { return 2 + BitArrayLength; } else { return 1; } } }

        /// <summary>
        /// Gets the Error
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public byte ErrorCode { get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); } }

        /// <summary>
        /// Count of array entries the bit array covers, read from the byte after the error code.
        /// </summary>
        public byte NumberOfArrayIndices { get { return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); } }

        /// <summary>
        /// One bit per entry rounded up to whole bytes, for example 10 entries need 2 bytes and 8
        /// entries need 1.
        /// </summary>
        private byte BitArrayLength { get { return (byte)Math.Ceiling(NumberOfArrayIndices / 8.0); } }

        private Byte[] BitArrayBytes { get { return EndianBitConverter.GetSubArray(payload, offset + 2, BitArrayLength); } }

        /// <summary>
        /// Gets if Specified PI or Array Index is visible or not<br/>
        /// F&auml;lt sichtbar?
        /// </summary>
        /// <param name="arrayIndex">Index of the array.</param>
        /// <returns></returns>
        public bool GetIsVisible(ushort arrayIndex = 0)
        {
            // Byte holding the entry's bit, for example entry 10 falls in byte 1 at bit 2.
            var cArrayByte = (int)Math.Floor((double)(arrayIndex / 8.0));
            var cArrayBit = new BitArray(new byte[] { BitArrayBytes[cArrayByte] });
            // BitArray numbers bits from the least significant end, so the byte is reversed to
            // make bit 0 the most significant bit of the wire byte.
            ReverseBits(ref cArrayBit);
            return cArrayBit[arrayIndex % 8];
        }

        /// <summary>
        /// Swaps bits end for end in place; with an odd length the middle bit stays where it is.
        /// </summary>
        private void ReverseBits(ref BitArray bits)
        {
            var intLength = bits.Length;
            var intMiddle = intLength >> 1;// divide by 2
            for (int i = 0; i < intMiddle; i++)
            {
                var bit = bits[i];

                bits[i] = bits[intLength - i - 1];
                bits[intLength - i - 1] = bit;
            }
        }
    }
}
