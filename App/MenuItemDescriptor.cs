/*
 * Holds the description of a single menu entry as a plain settable record, with no logic beyond
 * storing what it is given. The limits and the default are kept as strings, so parsing them
 * against DataType is left to whoever reads this object. No setter checks its input, so null
 * strings, an empty index or a zero element count are stored exactly as given. Every property
 * reads and writes its own backing field, and none depends on another, so the values may be filled
 * in any order.
 */
using GARDEZO.Core.Transport.FC.DataModel;
using GARDEZO.Core.Variable;

namespace App
{
    public class MenuItemDescriptor : IFCMenuItem
    {
        private string menuIndex;

        private string text;

        private string helpText;

        private string unit;

        /// <summary>
        /// Kept as text, so no check ties the lower limit to the upper limit or to the default.
        /// </summary>
        private string lowerLimit;

        private string upperLimit;

        private string defaultValue;

        private FcDataType dataType;

        /// <summary>
        /// A string here, while ParameterDescriptor holds its conversion index as Int16.
        /// </summary>
        private string conversionIndex;

        private bool isReadOnly;

        /// <summary>
        /// Set separately from Text, so nothing forces it to match whether Text is actually filled.
        /// </summary>
        private bool textAvailable;

        /// <summary>
        /// Unsigned, so a negative count cannot be stored; zero is accepted without complaint.
        /// </summary>
        private uint numberOfElements;

        public MenuItemDescriptor()
        {
        }

        public string MenuIndex
        {
            get
            {
                return menuIndex;
            }
            set
            {
                menuIndex = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public string HelpText
        {
            get
            {
                return helpText;
            }
            set
            {
                helpText = value;
            }
        }

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        public string LowerLimit
        {
            get
            {
                return lowerLimit;
            }
            set
            {
                lowerLimit = value;
            }
        }

        public string UpperLimit
        {
            get
            {
                return upperLimit;
            }
            set
            {
                upperLimit = value;
            }
        }

        /// <summary>
        /// Exposed as Default and backed by the defaultValue field.
        /// </summary>
        public string Default
        {
            get
            {
                return defaultValue;
            }
            set
            {
                defaultValue = value;
            }
        }

        public FcDataType DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        public string ConversionIndex
        {
            get
            {
                return conversionIndex;
            }
            set
            {
                conversionIndex = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                isReadOnly = value;
            }
        }

        public bool TextAvailable
        {
            get
            {
                return textAvailable;
            }
            set
            {
                textAvailable = value;
            }
        }

        public uint NumberOfElements
        {
            get
            {
                return numberOfElements;
            }
            set
            {
                numberOfElements = value;
            }
        }
    }
}
