using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Parameter record: the shared variable header followed by parameter fields and a value that
    /// starts at offset 42.
    /// </summary>
    public class ParameterDefinition : VariableDefinitionBase, IParameterDefinition
    {
        public ParameterDefinition(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Actual value as <see cref="IVariableValue"/>
        /// </summary>
        public IVariableValue Value
        {
            // The value's binary length depends on the data type from the variable definition, so
            // the record's total length is known only after this value is decoded.
            get { return new ChannelLabelValue(VarDefinition.DataType, isEncoded, payload, offset + 42); }
        }

        /// <summary>
        /// Class of Parameter ( 1: OEM, 2: support, 3: customer, 4: service, 5: information)
        /// </summary>
        public ushort Class => EndianBitConverter.ReadUInt16(this.payload, this.offset + 38, this.isEncoded);

        /// <summary>
        /// Byte index for parameter value string
        /// </summary>
        public ushort ParameterValueIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 2, this.isEncoded);

        /// <summary>
        /// Byte index NameString (first item)
        /// </summary>
        public ushort NameStringIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 4, this.isEncoded);

        /// <summary>
        /// Byte index UnitString (first item)
        /// </summary>
        public ushort UnitStringIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 6, this.isEncoded);

        /// <summary>
        /// Conversion for unit (index +1/-1)
        /// </summary>
        public ushort ConversionForUnit => EndianBitConverter.ReadUInt16(this.payload, this.offset + 8, this.isEncoded);

        /// <summary>
        /// pointer to conversion formula
        /// </summary>
        public ushort ConversionIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 10, this.isEncoded);

        /// <summary>
        /// Data representation (decimal ... hex dump)
        /// </summary>
        public ushort FormatType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 12, this.isEncoded);

        /// <summary>
        /// how to print value (format index -1 -> digit after decimal point)
        /// </summary>
        public ushort Format => EndianBitConverter.ReadUInt16(this.payload, this.offset + 14, this.isEncoded);

        /// <summary>
        /// datatype for assignment of value field
        /// </summary>
        public ushort DataType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 16, this.isEncoded);

        /// <summary>
        /// type of conversion
        /// </summary>
        public ushort Conversion => EndianBitConverter.ReadUInt16(this.payload, this.offset + 18, this.isEncoded);

        /// <summary>
        /// type of input range check (min/max)
        /// </summary>
        public ushort MinMaxType => EndianBitConverter.ReadUInt16(this.payload, this.offset + 20, this.isEncoded);

        /// <summary>
        /// pointer to task identification
        /// </summary>
        public ushort Task => EndianBitConverter.ReadUInt16(this.payload, this.offset + 30, this.isEncoded);

        /// <summary>
        /// variable lock condition to make variable changeable
        /// </summary>
        public ushort ChangeLock => EndianBitConverter.ReadUInt16(this.payload, this.offset + 36, this.isEncoded);

        /// <summary>
        /// variable lock condition to make variable visible
        /// </summary>
        public ushort VisibleLock => EndianBitConverter.ReadUInt16(this.payload, this.offset + 40, this.isEncoded);

        /// <summary>
        /// value range check (options bit0=1, bit1=1)
        /// </summary>
        public int Minimum => EndianBitConverter.ReadInt32(this.payload, this.offset + 22, this.isEncoded);

        /// <summary>
        /// value range check (options bit0=1, bit1=1)
        /// </summary>
        public int Maximum => EndianBitConverter.ReadInt32(this.payload, this.offset + 26, this.isEncoded);

        /// <summary>
        /// Increment for value (option bit0=1)
        /// </summary>
        public int Increment => EndianBitConverter.ReadInt32(this.payload, this.offset + 32, this.isEncoded);

        /// <summary>
        /// The name strings come after the value, so the end offset is 42 plus the value length;
        /// this overrides the base end of 38 plus the value length.
        /// </summary>
        protected override int GetEndOffset()
        {
            return offset + 42 + Value.ValueAsBinary.Length;
        }
    }
}
