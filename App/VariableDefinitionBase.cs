/*
 * Reads a variable record from a byte payload: a 16-bit id, a VarDefinitionRecord at offset+2, a
 * value at offset+38 whose type comes from that record's DataType, then zero-terminated name and
 * unit strings. GetEndOffset marks where the strings begin, and subclasses override it when their
 * layout differs; Name and Unit find their text by counting zero bytes from that point.
 */
using GARDEZO.Core.Common.Variable;

namespace App
{
    public class VariableDefinitionBase : ProtocolMessageBase, IVariableDefinition
    {
        public VariableDefinitionBase(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Variable number
        /// </summary>
        public short Id => EndianBitConverter.ReadInt16(this.payload, this.offset, this.isEncoded);

        /// <summary>
        /// Variable definition
        /// </summary>
        public IVarDefinition VarDefinition => VarRecord;

        public VarDefinitionRecord VarRecord => new VarDefinitionRecord(this.payload, this.offset + 2, this.isEncoded);

        /// <summary>
        /// Actual value
        /// </summary>
        public IVariableValue Value => new ChannelLabelValue(VarDefinition.DataType, isEncoded, payload, offset + 32 + 6);

        /// <summary>
        /// Name of variable
        /// </summary>
        public string Name
        {
            get { var start = GetEndOffset();
                // FindZeroIndex returns the payload length when no terminator follows, so the name
                // then runs to the end; with an end offset of 42 and bytes "ab\0cd\0", the length
                // is 2.
                var length = FindZeroIndex(GetEndOffset(), 0) - start;
                if (this.payload.Length <= start) return null;
                return EndianBitConverter.ReadCString(this.payload, start, length);
            }
        }

        /// <summary>
        /// Unit, for standardized/metric system
        /// </summary>
        public string Unit
        {
            get { var start = FindZeroIndex(GetEndOffset(), 0) + 1;
                // Skipping one zero finds the unit's terminator: for the same bytes, start is 45
                // and the second zero is at 47, so the unit is "cd".
                var length = FindZeroIndex(GetEndOffset(), 1) - start;
                if (this.payload.Length <= start) return null;
                return EndianBitConverter.ReadCString(this.payload, start, length);
            }
        }

        /// <summary>
        /// Return calculation start for the name string.
        /// </summary>
        protected virtual int GetEndOffset()
        {
            // Value is rebuilt on each call, so this offset is recomputed from the value's binary
            // length every time Name or Unit is read.
            return offset + 32 + 6 + Value.ValueAsBinary.Length;
        }

        /// <summary>
        /// Returns index to zero char
        /// </summary>
        private int FindZeroIndex(int index, int skipZeros)
        {
            int position = index;
            for (; position < payload.Length; position++)
            {
                if (payload[position] == 0)
                {
                    if (skipZeros > 0)
                        skipZeros--;
                    else
                        return position;
                }
            }
            return position;
        }
    }
}
