/*
 * Lets a formatted variable show a fixed text instead of its formatted data. A non-null staticText
 * makes the constructor set HasStaticStringValue and makes GetFormattedValue return that text;
 * otherwise formatting goes to the base class.
 */
namespace App
{
    using GARDEZO.Core.Common.Variable;

    public class StaticStringVariable : FormattedVariable
    {
        private readonly string staticText;

        public StaticStringVariable(string staticText, ushort parameterId, bool flag, byte[] data = null, int firstValue = 0, int secondValue = 0, string format = null) : base(parameterId, flag, data, firstValue, secondValue, format, null)
        {
            this.staticText = staticText;
            // The attribute is set only for non-null text, and an empty string still counts as
            // static text.
            if (this.staticText != null)
            {
                Attributes |= VariableAttributes.HasStaticStringValue;
            }
        }

        /// <summary>
        /// Reads pass through to the base class, while the empty setter discards any assigned
        /// value.
        /// </summary>
        public override string ValueAsString
        {
            get
            {
                return base.ValueAsString;
            }
            set
            {
            }
        }

        public override string GetFormattedValue(string formatter = null)
        {
            // Static text takes priority over any formatter argument.
            if (staticText != null)
            {
                return staticText;
            }

            return base.GetFormattedValue(formatter);
        }
    }
}
