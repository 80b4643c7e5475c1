using System;
using GARDEZO.Core.Common.Variable;


namespace App
{
    /// <summary>
    /// Represents a data structure as a byte array
    /// </summary>
    public class DelimitedVariableValue : ValueVariable
    {
        /// <summary>
        /// Placed after every element, including the last, and used to split text written to
        /// ValueAsString.
        /// </summary>
        readonly string delimiter;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataType">Type of the data structure.</param>
        /// <param name="readOnly">Flag that indicates whether the data structure is readonly.</param>
        /// <param name="initialValue">Initial value of the data structure.</param>
        /// <param name="delimiter">String used to delimit values within a data structure.</param>
        public DelimitedVariableValue(ushort dataType, bool readOnly, byte[] initialValue, string delimiter, string formatter = null)
            : base(dataType, readOnly, initialValue, 0, 0, formatter)
        {
            this.delimiter = delimiter;
        }

        /// <summary>
        /// Index into array to get data structure value.
        /// </summary>
        /// <param name="index">index within array</param>
        /// <returns></returns>
        public override IVariableValue this[int index]
        {
            get
            {
                int elementSize = BufferSize;
                // Element i is a view on the shared buffer at byte offset i * BufferSize, for
                // example i = 2 with 4-byte elements starts at byte 8.
                return new ValueVariable(this.DataType, this.isLittleEndian, this.ValueBuffer, index * elementSize, 0, null);
            }
        }

        /// <summary>
        /// Index by string value not allowed.
        /// </summary>
        /// <param name="name">Not allowed.</param>
        /// <returns>Not allowed.</returns>
        public override IVariableValue this[string name]
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Count everytype in the data structure.
        /// </summary>
        public override int Count
        {
            // Integer division drops a trailing partial element, for example a 10-byte buffer with
            // 4-byte elements gives 2.
            get { return (this.ValueBuffer.Length / BufferSize); }
        }

        /// <summary>
        /// Check if data structure contains given string value.
        /// </summary>
        /// <param name="name">String value to search.</param>
        /// <returns>Not supported.</returns>
        public override bool Contains(string name)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns each type in the structure until it finds "Unknown".
        /// </summary>
        /// <param name="formatter">Formatting string to apply to each type.</param>
        /// <returns></returns>
        public override string GetFormattedValue(string formatter = null)
        {
            string ret = string.Empty;

            int i = 0;
            while (i < Count)
            {
                string s = this[i].GetFormattedValue(formatter);
                // The first element is always kept even when it reads "Unknown"; a later "Unknown"
                // ends the list without being added.
                if (s == "Unknown" && i != 0)
                {
                    break;
                }
                // The result always ends with the delimiter when at least one element was added,
                // and is empty when Count is 0.
                ret += s + this.delimiter;
                ++i;
            }

            return ret;
        }

        public override string ValueAsString
        {
            get
            {
                return this.GetFormattedValue();
            }
            set
            {
                // Empty entries are dropped, so repeated delimiters do not create zero-valued
                // elements.
                string[] parts = value.Split(new string[] { this.delimiter }, StringSplitOptions.RemoveEmptyEntries);

                // The size check uses the type table size, but the writes below step by
                // BufferSize.
                if (this.ValueBuffer.Length < (parts.Length * IecTypeTable.GetSizeInBytes(this.DataType)))
                {
                    throw new InvalidOperationException(string.Format("Input value: '{0}' is too long.", value));
                }

                // The array passed in may not be the same size as our internal array but that's ok.
                // Internal one can be bigger. Note well: we clear our internal array out
                // and assign the entire contents of the passed in array to ensure no leftover artifacts
                for (int i = 0; i < this.ValueBuffer.Length; ++i)
                {
                    this.ValueBuffer[i] = 0;
                }

                for (int i = 0; i < parts.Length; ++i)
                {
                    byte[] b = IecTypeTable.ToBytes(parts[i], DataType, this.isLittleEndian);
                    EndianBitConverter.WriteBytes(this.ValueBuffer, i * BufferSize, b, 0, 0);
                }
            }
        }

        private double valueAsDouble;
        /// <summary>
        /// Kept only as a stored field and not tied to the buffer contents.
        /// </summary>
        public override double ValueAsDouble { get { return valueAsDouble; } set { valueAsDouble = value; } }

        private object unformattedValue;
        public override object UnformattedValue { get { return unformattedValue; } set { unformattedValue = value; } }

        public override byte[] ValueAsBinary
        {
            get { return this.ValueBuffer; }
            // The buffer is swapped rather than copied, so Count and the indexer follow the new
            // array's length.
            set { this.ValueBuffer = value; }
        }
    }
}
