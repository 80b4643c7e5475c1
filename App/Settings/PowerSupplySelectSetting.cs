/*
 * Presents the context's PowerSupplySelected flag as a two-choice integer parameter, where option
 * value 0 means false and 1 means true.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class PowerSupplySelectSetting : IntegerParameterBase
    {
        private readonly ChoiceOptionBase selectedOption;

        private readonly IList<ChoiceOptionBase> optionList;

        public PowerSupplySelectSetting(IEnumerable<ICondition> conditions)
            : base((ParameterId2) 22, SafetyGroupNames.Encoder, conditions)
        {
            // The list order fixes which option comes first, and that first option, value 0,
            // becomes SelectedOption.
            var temp = new List<ChoiceOptionBase>();
            temp.Add(new ChoiceOption(SafetyOptionValues.EncRefSignalNoReferenceSignal, Convert.ToInt32(0)));
            temp.Add(new ChoiceOption(SafetyOptionValues.EncRefSignalReferenceSignalChosen, Convert.ToInt32(1)));
            this.selectedOption = temp[0];
            this.optionList = temp;
        }

        protected override ChoiceOptionBase SelectedOption
        {
            get { return this.selectedOption; }
        }

        protected override void SetIntValue(ActivityContext context, int value)
        {
            // The value is checked against the EncPowerSupplySelect enum through ValidateEnumValue
            // before it is stored.
            this.ValidateEnumValue(value, typeof (Safe.Core.Container.EncPowerSupplySelect));

            // Convert.ToBoolean maps 0 to false and any other integer to true; reading the flag
            // back gives 1 or 0.
            context.PowerSupplySelected = Convert.ToBoolean(value);
        }

        protected override int GetIntValue(ActivityContext context)
        {
            return Convert.ToInt32(context.PowerSupplySelected);
        }

        protected override IList<ChoiceOptionBase> OptionList
        {
            get { return this.optionList; }
        }
    }
}
