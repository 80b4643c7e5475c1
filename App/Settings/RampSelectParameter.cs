/*
 * Offers a three-way ramp choice (PLC, ramp 1, ramp 2) and stores it in the context as an
 * Ss1AndSs2RampSelectEnum. One class serves two settings: the ParameterId given to the constructor
 * decides whether reads and writes go to Ss1RampSelect or Ss2RampSelect. Any other id throws
 * NotImplementedException on both read and write. The ramp 1 and ramp 2 options each carry one
 * condition tied to the matching enable parameter of the SQS safety function. The PLC option
 * carries none.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class RampSelectParameter : IntegerParameterBase
    {
        /// <summary>
        /// Built once in the constructor and never changed afterwards. Each option's int value is
        /// the matching enum member cast to int, so the option values and GetIntValue use the same
        /// numbers.
        /// </summary>
        private readonly IList<ChoiceOptionBase> options;
        private readonly ChoiceOptionBase selectedOption;
        public RampSelectParameter(ParameterId2 parameterId, string name, IEnumerable<ICondition> conditions = null) : base(parameterId, name, conditions)
        {
            var optionList = new List<ChoiceOptionBase>();
            optionList.Add(new ChoiceOption(SafetyOptionValues.GlobalPlc, (int)Ss1AndSs2RampSelectEnum.Plc, null));
            var ramp1Condition = CreateRamp1Condition();
            optionList.Add(new ChoiceOption(SafetyOptionValues.RampRamp1, (int)Ss1AndSs2RampSelectEnum.Ramp1, new[] { ramp1Condition }));
            var ramp2Condition = CreateRamp2Condition();
            optionList.Add(new ChoiceOption(SafetyOptionValues.RampRamp2, (int)Ss1AndSs2RampSelectEnum.Ramp2, new[] { ramp2Condition }));
            options = optionList;
            // Index 1 is the Ramp1 entry because PLC is added first, so reordering the Add calls
            // changes which option this picks.
            selectedOption = optionList[1];
        }
        protected override ChoiceOptionBase SelectedOption
        {
            get
            {
                return selectedOption;
            }
        }
        protected override void SetIntValue(ActivityContext context, int value)
        {
            // Runs before the id switch, so the value is checked even for ids that the default
            // branch then rejects.
            ValidateEnumValue(value, typeof(Ss1AndSs2RampSelectEnum));
            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfSs1RampSelect:
                    context.Ss1RampSelect = (Ss1AndSs2RampSelectEnum)value;
                    return;
                case ParameterId2.ConfigurationParameterSfSs2RampSelect:
                    context.Ss2RampSelect = (Ss1AndSs2RampSelectEnum)value;
                    return;
                default:
                    throw new NotImplementedException(string.Format("Writing not implemented for RampSelect with parameter id {0}", ParameterId));
            }
        }
        protected override int GetIntValue(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfSs1RampSelect:
                    // Convert.ToInt32 on the enum yields its underlying number, the same value
                    // used for the options.
                    return System.Convert.ToInt32(context.Ss1RampSelect);
                case ParameterId2.ConfigurationParameterSfSs2RampSelect:
                    return System.Convert.ToInt32(context.Ss2RampSelect);
                default:
                    throw new NotImplementedException(string.Format("Reading not implemented for RampSelect with parameter id {0}", ParameterId));
            }
        }
        protected override IList<ChoiceOptionBase> OptionList
        {
            get
            {
                return options;
            }
        }
        private ICondition CreateRamp1Condition()
        {
            // Builds a condition on the SQS function's Ramp1Enabled parameter with the argument 0,
            // and attaches it only to the ramp 1 option.
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.Ramp1Enabled), 0);
        }
        private ICondition CreateRamp2Condition()
        {
            // Same shape as the ramp 1 condition, but reads Ramp2Enabled and is attached only to
            // the ramp 2 option.
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sqs, ParameterId2.Ramp2Enabled), 0);
        }
    }
}
