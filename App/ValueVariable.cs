using GARDEZO.Core.Device;
using System.Windows.Forms;
using GARDEZO.Core.Variable;
using ICSharpCode.SharpZipLib.Zip;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;

namespace App
{
    /// <summary>
    /// Represents a variable value whose data is read and written according to its data type
    /// </summary>
    public class ValueVariable : VariableValueBase
    {
        /// <summary>
        /// The size is adjusted before it reaches the base constructor, so the base always sees the
        /// size worked out from the data type.
        /// </summary>
        public ValueVariable(
            ushort dataType
            , bool littleEndian
            , byte[] data = null
            , int offset = 0
            , int size = 0
            , string formatter= null)
            : base(dataType, littleEndian, data, offset, EqualizeSizes(size, dataType), formatter) { }

        /// <summary>
        /// EqualizeSizes
        /// <para/>
        /// If the data is packed (not aligned), we must override the size to match the actual size of the data
        /// </summary>
        private static int EqualizeSizes(int size, ushort dataType)
        {
            // A size of 0 means use the size the type table gives for the data type.
            int ret = (size == 0) ? IecTypeTable.GetSizeInBytes(dataType) : size;
            // For string types other than 16, a size given by the caller is replaced by the type
            // table size, so packed data cannot shift the layout; type 16 keeps the caller's size.
            if (IecTypeTable.IsStringType(dataType) && dataType != 16) {
                ret = IecTypeTable.GetSizeInBytes(dataType);
            }
            return ret;
        }

        protected override bool IsStringValue {
            get {
                return IecTypeTable.IsStringType(DataType);
            }
        }

        /// <summary>
        /// This value is never treated as raw bytes; string and binary handling depend only on the
        /// data type.
        /// </summary>
        protected override bool IsRawValue {
            get { return false; }
        }

        protected override bool IsBinaryValue {
            get { return IecTypeTable.IsReservedType(DataType); }
        }

        /// <summary>
        /// Gets the Unformatted value for this <see cref="IVariableValue"/>
        /// </summary>
        public override object UnformattedValue
        {
            get { 
                // The value is decoded from the buffer at valueOffset using the data type and byte
                // order given at construction.
                return IecTypeTable.ReadValue(ValueBuffer,valueOffset, DataType, isLittleEndian,BufferSize)
                    ;
            }
            set {
                IecTypeTable.WriteValue(ValueBuffer,valueOffset, DataType, isLittleEndian, value,BufferSize);
            }
        }
    }
}
