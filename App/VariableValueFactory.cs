using GARDEZO.Core.Common.Variable;


namespace App
{
    /// <summary>
    /// Factory for creating variable values
    /// </summary>
    internal static class VariableValueFactory
    {
        /// <summary>
        /// Factory method for creating a general, unformatted variable.
        /// </summary>
        /// <param name="dataType">The data type of the variable.</param>
        /// <param name="readOnly">Indicates if the variable value can be modified or not.</param>
        /// <param name="packageSize">The package size of the variable.</param>
        /// <param name="value">The value of the variable as a byte array.</param>
        /// <param name="startIndex">The start index of the value within the byte array.</param>
        /// <param name="length">The length of the variable.</param>
        /// <param name="description">The description of the variable.</param>
        /// <returns>A general, unformatted variable with the desired characteristics.</returns>
        public static IVariableValue CreateVariableValue(ushort dataType, bool readOnly, short packageSize, byte[] value = null, int startIndex = 0, int length = 0, string description = null)
        {
            IVariableValue ret = null;

            // The package size, not dataType, picks the value class; cases 3, 6 and 25 replace the
            // caller's dataType with 17.
            switch (packageSize)
            {
                case 3: // STRUCTURE
                    {
                        // Values for case 3 are kept at least 5 bytes: null becomes 5 zero bytes
                        // and a shorter array is zero-padded at the end.
                        if (value == null)
                        {
                            value = new byte[5];
                        }
                        else if (value.Length < 5)
                        {
                            // Padd with zeros on the end
                            byte[] tmp = new byte[5];
                            // Copies into a new array, so the caller's array is not used as the
                            // buffer when it was short.
                            EndianBitConverter.WriteBytes(tmp, 0, value, 0, value.Length);
                            value = tmp;
                        }
                        // Elements are separated by a single space, and description is passed as
                        // the formatter.
                        ret = new DelimitedVariableValue(17, readOnly, value, " ", description);
                        break;
                    }

                case 6:
                case 25:
                    {
                        // startIndex and length are passed through here, unlike case 3 which
                        // always starts at 0.
                        ret = new ChannelLabelValue(17, readOnly, value, startIndex, length, description);
                        break;
                    }
                default:
                    ret = new ChannelLabelValue(dataType, readOnly, value, startIndex, length, description);
                    break;
            }

            return ret;
        }
    }
}
