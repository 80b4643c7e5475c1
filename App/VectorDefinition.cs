using GARDEZO.Core.Common.Parameter;

namespace App
{
    /// <summary>
    /// Vector header of 23 bytes: three single bytes, then ten 16-bit words starting at offset 3.
    /// </summary>
    internal class VectorDefinition : ProtocolMessageBase, IVectorDefinition
    {
        public VectorDefinition(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Vector ID (1 navigation, 2 reference, 3 variable, 4 param)
        /// </summary>
        public byte ID => this.payload[this.offset];

        /// <summary>
        /// Pointer to Vektor Definition (always 0)
        /// </summary>
        public byte Type => this.payload[this.offset + 1];

        /// <summary>
        /// Item length in byte
        /// </summary>
        public byte ItemLength => this.payload[this.offset + 2];

        /// <summary>
        /// Max. variable number or -1 for unlimited
        /// </summary>
        public short VariableMaxNum => EndianBitConverter.ReadInt16(this.payload, this.offset + 3, this.isEncoded);

        /// <summary>
        /// Actual variable number (non-free variable)
        /// </summary>
        public short VariableNum => EndianBitConverter.ReadInt16(this.payload, this.offset + 5, this.isEncoded);

        /// <summary>
        /// Index to first array element used
        /// </summary>
        public short FirstIndex => EndianBitConverter.ReadInt16(this.payload, this.offset + 7, this.isEncoded);

        /// <summary>
        /// Index to first free array element or FirstFreeIndex = -1 if no free element available
        /// </summary>
        public short FirstFreeIndex => EndianBitConverter.ReadInt16(this.payload, this.offset + 9, this.isEncoded);

        /// <summary>
        /// Last element in array
        /// </summary>
        public short LastIndex => EndianBitConverter.ReadInt16(this.payload, this.offset + 11, this.isEncoded);

        /// <summary>
        /// Actual vector length // unsorted vector array
        /// </summary>
        public short VectorLength => EndianBitConverter.ReadInt16(this.payload, this.offset + 13, this.isEncoded);

        /// <summary>
        /// Max. vector length // unsorted vector array
        /// </summary>
        public short VectorSize => EndianBitConverter.ReadInt16(this.payload, this.offset + 15, this.isEncoded);

        /// <summary>
        /// Index to first array element used // unsorted vector array
        /// </summary>
        public short FirstOffset => EndianBitConverter.ReadInt16(this.payload, this.offset + 17, this.isEncoded);

        /// <summary>
        /// Index to first free array element; FirstFreeIndex = -1 if no free element available // unsorted vector array
        /// </summary>
        public short FirstFreeOffset => EndianBitConverter.ReadInt16(this.payload, this.offset + 19, this.isEncoded);

        /// <summary>
        /// Last element in array // unsorted vector array
        /// </summary>
        public short LastOffset => EndianBitConverter.ReadInt16(this.payload, this.offset + 21, this.isEncoded);
    }
}
