/*
 * Maps one of two digital safety outputs to a single integer choice: nothing, the SSM or SBC
 * safety function, or one of four output groups. The constructor builds the option list for the
 * chosen output, attaching conditions to the SSM and SBC options. On write, the value is turned
 * into settings on the ActivityContext: the output is first disabled, its safety-function
 * assignments and group selection are cleared, and then it is assigned and re-enabled. On read,
 * the value is rebuilt from the same context fields, with SBC checked first, then SSM, then the
 * output's group field.
 */
namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId; using ControlMode = Safe.Core.Container.OutputModeA; using OutputSelect = Safe.Core.Container.OutputSelect;
    using System;
    using System.Collections.Generic;
    using Safe.Adapter.SafetyFunction.Enums;

    /// <summary>
    /// Integer parameter bound to DigitalOutput1 or DigitalOutput2. Both reads and writes branch on
    /// ParameterId, so one class serves both outputs.
    /// </summary>
    public class DigitalOutputChannel : IntegerParameterBase
    {
        /// <summary>
        /// Seven options per instance: None, Ssm and Sbc, plus Group1–Group4 for output 1 or
        /// Group5–Group8 for output 2.
        /// </summary>
        private readonly IList<ChoiceOptionBase> options;
        /// <summary>
        /// Set to the first list entry (None) in the constructor and never reassigned here.
        /// </summary>
        private readonly ChoiceOptionBase selectedOption;

        /// <summary>
        /// The base constructor runs before the id check, so an unsupported id throws
        /// InvalidOperationException only after the base has been built.
        /// </summary>
        public DigitalOutputChannel(ParameterId2 parameterId, String name, String description, IEnumerable<ICondition> conditions = null)
            : base(parameterId, name, description, conditions)
        {
            if (parameterId != ParameterId2.DigitalOutput1 && parameterId != ParameterId2.DigitalOutput2)
            {
                throw new InvalidOperationException(String.Format("Constructing DigitalOutput with parameter id {0} not allowed", parameterId));
            }

            var optionList = new List<ChoiceOptionBase>();
            optionList.Add(new ChoiceOption(SafetyOptionValues.GlobalNone, Convert.ToInt32(DigitalOutputValue.None), null));
            optionList.Add(new ChoiceOption(SafetyOptionValues.GlobalSsm, Convert.ToInt32(DigitalOutputValue.Ssm), CreateSsmConditions()));
            optionList.Add(new ChoiceOption(SafetyOptionValues.DoutSbc, Convert.ToInt32(DigitalOutputValue.Sbc), CreateSbcConditions()));
            // The group options depend on the output. For example, DigitalOutput2 gets
            // Group5–Group8, so only Output2GroupSelect values can reach SetGroupSelect through
            // this list.
            if (parameterId == ParameterId2.DigitalOutput1)
            {
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup1, Convert.ToInt32(DigitalOutputValue.Group1), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup2, Convert.ToInt32(DigitalOutputValue.Group2), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup3, Convert.ToInt32(DigitalOutputValue.Group3), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup4, Convert.ToInt32(DigitalOutputValue.Group4), null));
            }
            else
            {
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup5, Convert.ToInt32(DigitalOutputValue.Group5), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup6, Convert.ToInt32(DigitalOutputValue.Group6), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup7, Convert.ToInt32(DigitalOutputValue.Group7), null));
                optionList.Add(new ChoiceOption(SafetyOptionValues.DoutGroup8, Convert.ToInt32(DigitalOutputValue.Group8), null));
            }

            options = optionList;
            selectedOption = optionList[0];
        }

        /// <summary>
        /// The SSM option gets an existence condition on the Ssm safety function. It also gets a
        /// condition that refers to the other output's parameter with the Ssm value, which links
        /// the option to how the sibling output is configured.
        /// </summary>
        private IEnumerable<ICondition> CreateSsmConditions()
        {
            var conditions = new List<ICondition>();
            var existsCondition = new SafetyFunctionExistsCondition(ParameterKind.Ssm, false);
            conditions.Add(existsCondition);

            if (ParameterId == ParameterId2.DigitalOutput1)
            {
                var outputCondition = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalOutput2), Convert.ToInt32(DigitalOutputValue.Ssm));
                conditions.Add(outputCondition);
            }
            else if (ParameterId == ParameterId2.DigitalOutput2)
            {
                var outputCondition = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalOutput1), Convert.ToInt32(DigitalOutputValue.Ssm));
                conditions.Add(outputCondition);
            }

            return conditions;
        }

        /// <summary>
        /// The SBC option gets an existence condition on the Sbc function and a condition on its
        /// DigitalOutput1_Not_SRA parameter with value 0 (Convert.ToInt32(false)). It also gets the
        /// same sibling-output condition as SSM, here with the Sbc value.
        /// </summary>
        private IEnumerable<ICondition> CreateSbcConditions()
        {
            var conditions = new List<ICondition>();
            var existsCondition = new SafetyFunctionExistsCondition(ParameterKind.Sbc, false);
            var notSraCondition = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Sbc, ParameterId2.DigitalOutput1_Not_SRA), Convert.ToInt32(false));
            conditions.Add(existsCondition);
            conditions.Add(notSraCondition);

            if (ParameterId == ParameterId2.DigitalOutput1)
            {
                var outputCondition = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalOutput2), Convert.ToInt32(DigitalOutputValue.Sbc));
                conditions.Add(outputCondition);
            }
            else if (ParameterId == ParameterId2.DigitalOutput2)
            {
                var outputCondition = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalOutput1), Convert.ToInt32(DigitalOutputValue.Sbc));
                conditions.Add(outputCondition);
            }

            return conditions;
        }

        protected override ChoiceOptionBase SelectedOption
        {
            get
            {
                return selectedOption;
            }
        }

        /// <summary>
        /// The value is checked against DigitalOutputValue before the cast. Any ParameterId other
        /// than the two outputs falls through the switch without writing anything.
        /// </summary>
        protected override void SetIntValue(ActivityContext context, Int32 value)
        {
            ValidateEnumValue(value, typeof(DigitalOutputValue));

            switch (ParameterId)
            {
                case ParameterId2.DigitalOutput1:
                    WriteValue((DigitalOutputValue)value, OutputSelect.Output1, context);
                    break;
                case ParameterId2.DigitalOutput2:
                    WriteValue((DigitalOutputValue)value, OutputSelect.Output2, context);
                    break;
            }
        }

        /// <summary>
        /// This is the inverse of SetIntValue. It reads ActivityContext fields through ReadValue
        /// and throws ArgumentOutOfRangeException for an unknown id.
        /// </summary>
        protected override Int32 GetIntValue(ActivityContext context)
        {
            DigitalOutputValue value = DigitalOutputValue.None;

            switch (ParameterId)
            {
                case ParameterId2.DigitalOutput1:
                    value = ReadValue(OutputSelect.Output1, context);
                    break;
                case ParameterId2.DigitalOutput2:
                    value = ReadValue(OutputSelect.Output2, context);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("Unable to read digital output value using id {0}", ParameterId));
            }

            return Convert.ToInt32(value);
        }

        protected override IList<ChoiceOptionBase> OptionList { get { return this.options; } }

        /// <summary>
        /// The three reset steps come first so that no stale state survives a change. For example,
        /// switching output 2 from SSM to Group6 disables Output2, clears SsmOutput (it pointed at
        /// Output2), sets Output2Group to None, then sets Group6 and enables Output2. Without the
        /// resets, ReadValue would still report Ssm, because it checks SSM before groups.
        /// </summary>
        private void WriteValue(DigitalOutputValue value, OutputSelect outputSelect, ActivityContext context)
        {
            // If a later step throws, these resets have already taken effect, so the output is
            // left disabled and unassigned.
            DisableOutput(outputSelect, context);
            ResetSafetyFunctionOutputs(outputSelect, context);
            ResetGroupSelect(context);

            switch (value)
            {
                case DigitalOutputValue.Ssm:
                    AssignSsmOutput(outputSelect, context);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Sbc:
                    AssignSbcOutput(outputSelect, context);
                    EnableOutput(outputSelect, context);
                    break;
                // For DigitalOutput2, a group value from Group1 to Group4 passes enum validation
                // but selects the Output1GroupSelect overload, which throws.
                case DigitalOutputValue.Group1:
                    SetGroupSelect(context, Output1GroupSelect.Group1);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group2:
                    SetGroupSelect(context, Output1GroupSelect.Group2);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group3:
                    SetGroupSelect(context, Output1GroupSelect.Group3);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group4:
                    SetGroupSelect(context, Output1GroupSelect.Group4);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group5:
                    SetGroupSelect(context, Output2GroupSelect.Group5);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group6:
                    SetGroupSelect(context, Output2GroupSelect.Group6);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group7:
                    SetGroupSelect(context, Output2GroupSelect.Group7);
                    EnableOutput(outputSelect, context);
                    break;
                case DigitalOutputValue.Group8:
                    SetGroupSelect(context, Output2GroupSelect.Group8);
                    EnableOutput(outputSelect, context);
                    break;
                // None leaves the output disabled with no assignment, which is the state the
                // resets just produced.
                case DigitalOutputValue.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("Failed to write value {0} to Digital Output {1}", value, ParameterId));
            }
        }

        private void EnableOutput(OutputSelect outputSelect, ActivityContext context)
        {
            SetOutputState(outputSelect, context, true);
        }

        private void DisableOutput(OutputSelect outputSelect, ActivityContext context)
        {
            SetOutputState(outputSelect, context, false);
        }

        /// <summary>
        /// This routes to the output-specific setter because the two outputs use different context
        /// fields and mode types.
        /// </summary>
        private void SetOutputState(OutputSelect outputSelect, ActivityContext context, bool enable)
        {
            switch (outputSelect)
            {
                case OutputSelect.Output1:
                    SetOutput1State(context, enable);
                    break;
                case OutputSelect.Output2:
                    SetOutput2State(context, enable);
                    break;
                default:
                    throw new InvalidOperationException(String.Format("Calling DisableOutput outputSelect value {0} is illegal", outputSelect));
            }
        }

        /// <summary>
        /// The enabled and active flags follow the requested state together. Both channels A and B
        /// are switched in step, and diagnostics stay at Both in either state.
        /// </summary>
        private void SetOutput1State(ActivityContext context, bool enable)
        {
            context.Output1Enabled = enable;
            context.Output1Active = enable;

            if (enable)
            {
                context.Output1ChannelAMode = ControlMode.Enabled;
                context.Output1ChannelADiagnostic = DiagnosticState.Both;
                context.Output1ChannelAEnabled = true;
                context.Output1ChannelBMode = ControlMode.Enabled;
                context.Output1ChannelBDiagnostic = DiagnosticState.Both;
                context.Output1ChannelBEnabled = true;
            }
            else
            {
                context.Output1ChannelAMode = ControlMode.Disabled;
                context.Output1ChannelADiagnostic = DiagnosticState.Both;
                context.Output1ChannelAEnabled = false;
                context.Output1ChannelBMode = ControlMode.Disabled;
                context.Output1ChannelBDiagnostic = DiagnosticState.Both;
                context.Output1ChannelBEnabled = false;
            }
        }

        /// <summary>
        /// This mirrors SetOutput1State, but output 2's channel mode uses SecondaryMode
        /// Active/Inactive instead of the ControlMode values.
        /// </summary>
        private void SetOutput2State(ActivityContext context, bool enable)
        {
            context.Output2Enabled = enable;
            context.Output2Active = enable;

            if (enable)
            {
                context.Output2ChannelAMode = SecondaryMode.Active;
                context.Output2ChannelADiagnostic = DiagnosticState.Both;
                context.Output2ChannelAEnabled = true;
                context.Output2ChannelBMode = SecondaryMode.Active;
                context.Output2ChannelBDiagnostic = DiagnosticState.Both;
                context.Output2ChannelBEnabled = true;
            }
            else
            {
                context.Output2ChannelAMode = SecondaryMode.Inactive;
                context.Output2ChannelADiagnostic = DiagnosticState.Both;
                context.Output2ChannelAEnabled = false;
                context.Output2ChannelBMode = SecondaryMode.Inactive;
                context.Output2ChannelBDiagnostic = DiagnosticState.Both;
                context.Output2ChannelBEnabled = false;
            }
        }

        /// <summary>
        /// The overloads are resolved by the enum type. Output2GroupSelect values are accepted only
        /// when this instance is DigitalOutput2, and otherwise InvalidOperationException is thrown.
        /// </summary>
        private void SetGroupSelect(ActivityContext context, Output2GroupSelect groupSelect)
        {
            if (ParameterId == ParameterId2.DigitalOutput2)
            {
                context.Output2Group = groupSelect;
            }
            else
            {
                throw new InvalidOperationException(String.Format("Writing Group select value {0} to DigitalOut1Group select not allowed!", groupSelect));
            }
        }

        /// <summary>
        /// Output1GroupSelect values are accepted only for DigitalOutput1, and the mismatched case
        /// throws.
        /// </summary>
        private void SetGroupSelect(ActivityContext context, Output1GroupSelect groupSelect)
        {
            if (ParameterId == ParameterId2.DigitalOutput1)
            {
                context.Output1Group = groupSelect;
            }
            else
            {
                throw new InvalidOperationException(String.Format("Writing Group select value {0} to DigitalOut2Group select not allowed!", groupSelect));
            }
        }

        /// <summary>
        /// Only this output's group field is cleared, and the sibling output's group selection is
        /// not touched.
        /// </summary>
        private void ResetGroupSelect(ActivityContext context)
        {
            if (ParameterId == ParameterId2.DigitalOutput1)
            {
                context.Output1Group = Output1GroupSelect.None;
            }
            else if (ParameterId == ParameterId2.DigitalOutput2)
            {
                context.Output2Group = Output2GroupSelect.None;
            }
        }

        /// <summary>
        /// Only assignments that point at this output are cleared. For example, if SbcOutput is
        /// Output1 and output 2 is rewritten, SbcOutput stays Output1, so the other output keeps
        /// its safety function.
        /// </summary>
        private void ResetSafetyFunctionOutputs(OutputSelect outputSelect, ActivityContext context)
        {
            if (context.SsmOutput == outputSelect)
            {
                context.SsmOutput = OutputSelect.None;
            }

            if (context.SbcOutput == outputSelect)
            {
                context.SbcOutput = OutputSelect.None;
            }
        }

        private void AssignSsmOutput(OutputSelect outputSelect, ActivityContext context)
        {
            context.SsmOutput = outputSelect;
        }

        private void AssignSbcOutput(OutputSelect outputSelect, ActivityContext context)
        {
            context.SbcOutput = outputSelect;
        }

        /// <summary>
        /// The precedence order is SBC, then SSM, then the group field. If both assignments pointed
        /// at the same output, SBC would be reported. When neither assignment matches, the group
        /// field decides, and a group of None maps back to DigitalOutputValue.None.
        /// </summary>
        private DigitalOutputValue ReadValue(OutputSelect outputSelect, ActivityContext context)
        {
            if (context.SbcOutput == outputSelect)
            {
                return DigitalOutputValue.Sbc;
            }

            if (context.SsmOutput == outputSelect)
            {
                return DigitalOutputValue.Ssm;
            }

            if (ParameterId == ParameterId2.DigitalOutput1)
            {
                return ToDigitalOutputValue(context.Output1Group);
            }

            if (ParameterId == ParameterId2.DigitalOutput2)
            {
                return ToDigitalOutputValue(context.Output2Group);
            }

            // Reached only when ParameterId matches neither output id.
            return DigitalOutputValue.None;
        }

        /// <summary>
        /// This translates output 1's group field to the shared value enum. Any group value outside
        /// None and Group1–Group4 throws ArgumentOutOfRangeException.
        /// </summary>
        private DigitalOutputValue ToDigitalOutputValue(Output1GroupSelect output1Group)
        {
            switch (output1Group)
            {
                case Output1GroupSelect.None:
                    return DigitalOutputValue.None;
                case Output1GroupSelect.Group1:
                    return DigitalOutputValue.Group1;
                case Output1GroupSelect.Group2:
                    return DigitalOutputValue.Group2;
                case Output1GroupSelect.Group3:
                    return DigitalOutputValue.Group3;
                case Output1GroupSelect.Group4:
                    return DigitalOutputValue.Group4;
                default:
                    throw new ArgumentOutOfRangeException("dOut1Group");
            }
        }

        /// <summary>
        /// This translates output 2's group field, accepting only None and Group5–Group8. Any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private DigitalOutputValue ToDigitalOutputValue(Output2GroupSelect output2Group)
        {
            switch (output2Group)
            {
                case Output2GroupSelect.None:
                    return DigitalOutputValue.None;
                case Output2GroupSelect.Group5:
                    return DigitalOutputValue.Group5;
                case Output2GroupSelect.Group6:
                    return DigitalOutputValue.Group6;
                case Output2GroupSelect.Group7:
                    return DigitalOutputValue.Group7;
                case Output2GroupSelect.Group8:
                    return DigitalOutputValue.Group8;
                default:
                    throw new ArgumentOutOfRangeException("dOut2Group");
            }
        }
    }
}
