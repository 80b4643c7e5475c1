/*
 * Adapts a setting whose value is an integer picked from an option list to the ParameterBase
 * contract, always as a Select control. Subclasses supply the option list, the currently selected
 * option and the integer read and write against an ActivityContext. This base routes ReadValue and
 * WriteValue through those and exposes the option list as Rules. Minimum, maximum, decimals, unit
 * and limits are all reported as null.
 */
using System.Collections.Generic;
using Safe.Core;

namespace App.Settings
{
    public abstract class IntegerParameterBase : ParameterBase
    {
        protected IntegerParameterBase(ParameterId2 id, string group, IEnumerable<ICondition> disableConditions = null)
            : base(id, null, ControlType.Select, group, disableConditions)
        {
        }

        protected IntegerParameterBase(ParameterId2 id, string name, string group, IEnumerable<ICondition> disableConditions = null)
            : base(id, name, ControlType.Select, group, disableConditions)
        {
        }

        /// <summary>
        /// Throws ArgumentException naming both the value and the enum type when the value is not a
        /// declared member of enumType.
        /// </summary>
        protected void ValidateEnumValue(int value, System.Type enumType)
        {
            if (!System.Enum.IsDefined(enumType, value))
            {
                throw new System.ArgumentException(string.Format("Value {0} does not exist in Enum {1}", value, enumType));
            }
        }

        public override double? Minimum
        {
            get { return null; }
        }

        public override double? Maximum
        {
            get { return null; }
        }

        public override ushort? Decimals
        {
            get { return null; }
        }

        public override double? DefaultValue
        {
            get
            {
                // Falls back to the first option when nothing is selected, so OptionList needs at
                // least one entry in that case.
                return (this.SelectedOption ?? this.OptionList[0]).Value;
            }
        }

        public override string Unit
        {
            get { return null; }
        }

        public override object ReadValue(ActivityContext container)
        {
            return this.GetIntValue(container);
        }

        public override void WriteValue(ActivityContext container, object value)
        {
            // The incoming object is converted before SetIntValue runs, so non-numeric input
            // throws here; a double such as 2.0 arrives as 2.
            this.SetIntValue(container, System.Convert.ToInt32(value));
        }

        public override ISettingFormatter Limits
        {
            get { return null; }
        }

        public override IList<ChoiceOptionBase> Rules
        {
            get { return this.OptionList; }
        }

        protected abstract ChoiceOptionBase SelectedOption { get; }

        protected abstract void SetIntValue(ActivityContext context, int value);

        protected abstract int GetIntValue(ActivityContext context);

        protected abstract IList<ChoiceOptionBase> OptionList { get; }
    }
}
