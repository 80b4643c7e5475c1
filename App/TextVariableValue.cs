using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Represents a string as a byte array.
    /// </summary>
    public class TextVariableValue : ValueVariable
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">Initial value for the string</param>
        /// <param name="readOnly">Flag that indicates whether the string is readonly</param>
        public TextVariableValue(string value, ushort dataType, bool readOnly, byte[] initialValue = null, int startIndex = 0, int length = 0, string formatter = null)
            : base(dataType, readOnly, initialValue, startIndex, length, formatter)
        {
            // A non-null string here takes priority over the byte buffer when formatting.
            this.text = value;
        }
        #endregion

        #region Variable Properties
        readonly string text;
        /// <summary>
        /// Gets or sets the value of the variable in string format.
        /// </summary>
        public virtual string ValueAsString
        {
            get { return this.text; }
            set { /* override this in a derived class if you want to implement it */ }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the string given to the constructor, or the base formatting
        /// of the value when no string was given.
        /// </summary>
        /// <param name="formatter">The string format to use when no string was given</param>
        /// <returns>The string representation of the value</returns>
        public override string GetFormattedValue(string formatter = null)
        {
            // Falls back to the buffer only when no string was given; an empty string is still
            // returned as is.
            return this.text != null ? this.text : base.GetFormattedValue(formatter);
        }
        #endregion
    }
}
