using System;
using GARDEZO.Core.Common.Variable;


namespace App
{
    /// <summary>
    /// A data structure representing a simple byte data structure.
    /// </summary>
    public class ChannelLabelValue : ValueVariable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataType">The type of the byte data structure.</param>
        /// <param name="readOnly">Indicates if the byte data structure can be modified or not.</param>
        /// <param name="initialValue">The initial value of the byte data structure.</param>
        public ChannelLabelValue(ushort dataType, bool readOnly, byte[] initialValue = null, int startIndex = 0, int length = 0, string formatter = null)
            : base(dataType, readOnly, initialValue, startIndex, length, formatter)
        {
            /* nothing to do in this constructor - base does the work */
        }

        public override string GetFormattedValue(string formatter = null)
        {
            // Force the format to either the input value or to the default formatter
            string inputFormatter = formatter != null ? formatter : this.DefaultFormatter;

            ushort radixDisplay;
            // Only a formatter that parses as an unsigned 16-bit number of 0 to 9 gives a label;
            // any other text goes to the base formatter.
            if (UInt16.TryParse(inputFormatter, out radixDisplay))
            {
                // Radix display values below 10 are shown as labels
                if (radixDisplay < 10)
                {
                    return this.RadixFormattedString((byte)radixDisplay);
                }
            }

            // If any other type, call base
            return base.GetFormattedValue(inputFormatter);
        }

        /// <summary>
        /// Codes 1 to 4 pick a prefix; any other code, including 0, uses the base formatting with
        /// no formatter.
        /// </summary>
        private string RadixFormattedString(byte formatter)
        {
            // The scaled value is rounded to an int; a negative result gives odd labels, since the
            // formula assumes 0 or more.
            int value = Convert.ToInt32(this.ScaledToDouble(0, true));

            string variableType = null;
            switch (formatter)
            {
                case 1:
                    variableType = "LIM";
                    break;

                case 2:
                    variableType = "BLOCK";
                    break;

                case 3:
                    variableType = "CODE";
                    break;

                case 4:
                    variableType = "PIN";
                    break;
            }

            if (variableType == null)
            {
                return base.GetFormattedValue(null);
            }
            else if ((value / 10) == 0)
            {
                // Values 0 to 9 give a zero then value + 1, for example 4 with code 4 gives
                // "PIN-05", and 9 gives "PIN-010".
                return variableType + "-0" + ((value + 1).ToString());
            }
            else
            {
                // The tens digit maps to a letter, 1 to 'A', and the units to 1 to 10, for example
                // 23 with code 1 gives "LIMB-4".
                return variableType + (Convert.ToString((char)((value / 10) + 64))) + "-" + ((value % 10) + 1);
            }
        }
    }
}
