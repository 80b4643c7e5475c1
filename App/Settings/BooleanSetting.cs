/*
 * Maps the boolean SWCFMonitoringActive flag of an ActivityContext onto an integer choice
 * parameter in the common safety group. It offers exactly two options, enabled and disabled,
 * backed by the integers 1 and 0.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class BooleanSetting : IntegerParameterBase
    {
        private readonly ChoiceOptionBase _list;
        private readonly IList<ChoiceOptionBase> _vListAttributes;

        public BooleanSetting(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterSfAcknowledgeDrive, SafetyGroupNames.Common, conditions)
        {
            // Convert.ToInt32 yields 1 for true and 0 for false, so enabled stores 1 and disabled
            // stores 0.
            var active = new ChoiceOption(SafetyOptionValues.GlobalEnabled, Convert.ToInt32(true), null);
            var inactive = new ChoiceOption(SafetyOptionValues.GlobalDisabled, Convert.ToInt32(false), null);

            _vListAttributes = new List<ChoiceOptionBase> { active, inactive };
            _list = _vListAttributes[0];
        }

        protected override void SetIntValue(ActivityContext c, int value)
        {
            // Convert.ToBoolean treats every nonzero integer as true, so a value of 2 also sets
            // the flag.
            c.SWCFMonitoringActive = Convert.ToBoolean(value);
        }

        protected override int GetIntValue(ActivityContext c)
        {
            return Convert.ToInt32(c.SWCFMonitoringActive);
        }

        protected override IList<ChoiceOptionBase> OptionList
        {
            get { return _vListAttributes; }
        }

        protected override ChoiceOptionBase SelectedOption
        {
            // Always the first list entry, the enabled option, set once in the constructor and
            // independent of the context value.
            get { return _list; }
        }
    }
}
