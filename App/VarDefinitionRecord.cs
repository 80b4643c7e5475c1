using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// The variable definition starts two bytes into the parent record, after the Id; every offset
    /// here is relative to that point.
    /// </summary>
    public class VarDefinitionRecord : ProtocolMessageBase, IVarDefinition
    {
        public VarDefinitionRecord(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Identification no. / pointer to set of
        /// </summary>
        public ushort Index => EndianBitConverter.ReadUInt16(this.payload, this.offset, this.isEncoded);

        /// <summary>
        /// Pointer to variable name
        /// </summary>
        public ushort NameString => EndianBitConverter.ReadUInt16(this.payload, this.offset + 2, this.isEncoded);

        /// <summary>
        /// JobUnit definition
        /// </summary>
        public IVariableUnitDefinition Unit => new VariableUnitDefinition(this.payload, this.offset + 4, this.isEncoded);

        /// <summary>
        /// Data representation (decimal ... hex dump)
        /// </summary>
        public ushort FormatType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 10, this.isEncoded);

        /// <summary>
        /// how to print value (format index -1 -> digit after decimal point)
        /// </summary>
        public ushort Format
        {
            // Format is the only field in this record that can be written; the setter changes the
            // shared payload array in place.
            get { return EndianBitConverter.ReadUInt16(this.payload, this.offset + 12, this.isEncoded); }
            // Writes with the same encoding flag used for reading, so a following read returns the
            // value exactly as it was set.
            set { EndianBitConverter.WriteUInt16(this.payload, this.offset + 12, value, this.isEncoded); }
        }

        /// <summary>
        /// datatype for assignment of value field
        /// </summary>
        public ushort DataType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 14, this.isEncoded);

        /// <summary>
        /// type of conversion
        /// </summary>
        public ushort Conversion => EndianBitConverter.ReadUInt16(this.payload, this.offset + 16, this.isEncoded);

        /// <summary>
        /// type of input range check (min/max)
        /// </summary>
        public ushort MinMaxType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 18, this.isEncoded);

        /// <summary>
        /// value range check (options bit0=1, bit1=1)
        /// </summary>
        public int Minimum => EndianBitConverter.ReadInt32(this.payload, this.offset + 20, this.isEncoded);

        /// <summary>
        /// value range check (options bit0=1, bit1=1)
        /// </summary>
        public int Maximum => EndianBitConverter.ReadInt32(this.payload, this.offset + 24, this.isEncoded);

        /// <summary>
        /// variable lock condition to make variable visible
        /// </summary>
        public ushort VisibleLock => EndianBitConverter.ReadUInt16(this.payload, this.offset + 28, this.isEncoded);
    }
}
