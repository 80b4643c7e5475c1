using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Reference records have the same header as other variables, but their value area ends at
    /// offset 38.
    /// </summary>
    public class ReferenceDefinition : VariableDefinitionBase, IReferenceDefinition
    {
        public ReferenceDefinition(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Pointer to Up Task credentials , -1 no up key
        /// </summary>
        public ushort UpKeyIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 30, this.isEncoded);

        /// <summary>
        /// Pointer to Down Task credentials , -1 no up key
        /// </summary>
        public ushort DownKeyIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 32, this.isEncoded);

        /// <summary>
        /// Pointer to actual value (1..n) to convert in correct scale or -1
        /// </summary>
        public ushort ActualValue => EndianBitConverter.ReadUInt16(this.payload, this.offset + 34, this.isEncoded);

        /// <summary>
        /// The end offset comes from the value length, so a data type that reads wrongly moves the
        /// start of Name and Unit.
        /// </summary>
        protected override int GetEndOffset()
        {
            return offset + 38 + Value.ValueAsBinary.Length;
        }
    }
}
