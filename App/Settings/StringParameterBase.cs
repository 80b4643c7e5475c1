/*
 * Adapts a text-valued setting to the ParameterBase contract. Subclasses supply the string read
 * and write against an ActivityContext, and this base turns incoming values into strings before
 * passing them on. Unlike the integer base, the caller picks the control type, and decimals and
 * unit are stored and reported as given. Minimum, maximum, default, limits and option rules are
 * all null.
 */
using System.Collections.Generic;
using Safe.Core;

namespace App.Settings
{
    public abstract class StringParameterBase : ParameterBase
    {
        private readonly ushort? decimals;
        private readonly string unit;

        /// <summary>
        /// Shorter form passes a null name and no disable conditions.
        /// </summary>
        protected StringParameterBase(ParameterId2 id, ushort? decimals, string group, ControlType controlType, string unit)
            : this(id, null, decimals, group, controlType, unit, null)
        {
        }

        protected StringParameterBase(ParameterId2 id, string name, ushort? decimals, string group, ControlType controlType, string unit, IEnumerable<ICondition> disableConditions = null)
            : base(id, name, controlType, group, disableConditions)
        {
            this.decimals = decimals;
            this.unit = unit;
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
            get { return this.decimals; }
        }

        public override double? DefaultValue
        {
            get { return null; }
        }

        public override string Unit
        {
            get { return this.unit; }
        }

        public override object ReadValue(ActivityContext container)
        {
            return this.GetStringValue(container);
        }

        public override void WriteValue(ActivityContext container, object value)
        {
            // Convert.ToString uses the current culture, so 1.5 may arrive as "1,5", and a null
            // value arrives as an empty string.
            this.SetStringValue(container, System.Convert.ToString(value));
        }

        public override ISettingFormatter Limits
        {
            get { return null; }
        }

        public override IList<ChoiceOptionBase> Rules
        {
            // Null rather than an empty list, so callers need a null check before enumerating.
            get { return null; }
        }

        protected abstract void SetStringValue(ActivityContext context, string value);

        protected abstract string GetStringValue(ActivityContext context);
    }
}
