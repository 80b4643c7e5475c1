/*
 * Maps each of four digital inputs to one safety function and keeps that choice in an
 * ActivityContext. Writing a value first clears every function selection that points at this input
 * and disables the matching option-board channel pair. It then sets the single selection field for
 * the chosen function and re-enables the pair. Reading works the other way: it scans the selection
 * fields in a fixed order and returns the first function whose field names this input. Each option
 * in the choice list also carries conditions built from the other three inputs and, for most
 * functions, from whether the related safety function exists.
 */
using System;
using System.Collections.Generic;
using Safe.Adapter.SafetyFunction.Enums;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    /// <summary>
    /// Which of the four inputs an instance serves comes from ParameterId. The read and write paths
    /// throw for any other id, and ParamIds then yields no conditions.
    /// </summary>
    public class DigitalInputSelectParameter : IntegerParameterBase
    {
        /// <summary>
        /// Default option. The constructor points it at the first list entry, the None choice, and
        /// nothing else in this class reassigns it.
        /// </summary>
        private readonly ChoiceOptionBase _safeSafetyParameter;

        /// <summary>
        /// The eighteen options in display order. Each pairs a label with the integer form of a
        /// DigitalInputValue and a list of conditions. The list is filled once in the constructor
        /// and handed out by OptionList.
        /// </summary>
        private readonly IList<ChoiceOptionBase> _safetyParameterList;

        /// <summary>
        /// safetyParameters is optional and goes straight to the base. The resolver calls below
        /// read ParameterId, so they rely on the base constructor, which runs before this body,
        /// having set it.
        /// </summary>
        public DigitalInputSelectParameter(ParameterId2 parameterId, string safetyFunctionValue, string safetyParameterValue, IEnumerable<ICondition> safetyParameters = null)
            : base(parameterId, safetyFunctionValue, safetyParameterValue, safetyParameters)
        {
            // Every option except None gets its conditions from a resolver method, and None gets
            // null. The resolvers run only here, so each option's conditions are fixed at
            // construction for this ParameterId.
            _safetyParameterList = new List<ChoiceOptionBase>
            {               
                new ChoiceOption(SafetyOptionValues.GlobalNone,
                    Convert.ToInt32(DigitalInputValue.None),
                    null),
                new ChoiceOption(SafetyOptionValues.DinAcknowledge,
                    Convert.ToInt32(DigitalInputValue.Acknowledge),
                    AcknowledgeMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinReset,
                    Convert.ToInt32(DigitalInputValue.Reset),
                    ResetMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinAcknowledgeAndReset,
                    Convert.ToInt32(DigitalInputValue.AcknowledgeAndReset),
                    AcknowledgeAndResetMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinStoSbc,
                    Convert.ToInt32(DigitalInputValue.StoAndSbc),
                    StoMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSs1,
                    Convert.ToInt32(DigitalInputValue.Ss1),
                    Ss1MethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSs1Ramp,
                    Convert.ToInt32(DigitalInputValue.Ss1Ramp),
                    Ss1RampMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSs2Sos,
                    Convert.ToInt32(DigitalInputValue.Ss2AndSos),
                    Ss2MethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSs2SosRamp,
                    Convert.ToInt32(DigitalInputValue.Ss2Ramp),
                    Ss2RampMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSqs,
                    Convert.ToInt32(DigitalInputValue.Sqs),
                    SqsMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSls1,
                    Convert.ToInt32(DigitalInputValue.Sls1),
                    Sls1MethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSls2,
                    Convert.ToInt32(DigitalInputValue.Sls2),
                    Sls2MethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSsr,
                    Convert.ToInt32(DigitalInputValue.Ssr),
                    SsrMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSdiPlus,
                    Convert.ToInt32(DigitalInputValue.SdIplus),
                    SdUpMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSdiMinus,
                    Convert.ToInt32(DigitalInputValue.SdIminus),
                    SdDownMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSar,
                    Convert.ToInt32(DigitalInputValue.Sar),
                    SarMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.GlobalSsm,
                    Convert.ToInt32(DigitalInputValue.Ssm),
                    SsmMethodResolverCalc()),
                new ChoiceOption(SafetyOptionValues.DinSms,
                    Convert.ToInt32(DigitalInputValue.Sms),
                    SmsMethodResolverCalc())
            };

            // Index 0 is the None entry above, so inserting an option at the front of the list
            // would change the default.
            _safeSafetyParameter = _safetyParameterList[0];            
        }

        /// <summary>
        /// Returns the field set in the constructor, not the value currently stored in any
        /// container.
        /// </summary>
        protected override ChoiceOptionBase SelectedOption
        {
            get { return _safeSafetyParameter; }
        }

        /// <summary>
        /// Stores the chosen function for this instance's input. Example: for DigitalInput2 and
        /// value Sqs, Input2 is first released from every function and option-board I3 is disabled.
        /// Then Sqs1InputSelect becomes Input2 and I3 is enabled again.
        /// </summary>
        protected override void SetIntValue(ActivityContext newContainer, int value)
        {
            // The value is checked against DigitalInputValue before the switch, so the check comes
            // ahead of any write to the container.
            ValidateEnumValue(value, typeof(DigitalInputValue));
            
            // The parameter id, not the value, decides which InputSelect is written. An id outside
            // the four inputs throws before the container is touched.
            switch (ParameterId)
            {
                case ParameterId2.DigitalInput1: //item 1 
                    DisableOrEnableInput((DigitalInputValue)value, InputSelect.Input1, newContainer);
                        break;
                case ParameterId2.DigitalInput2: //item 2 
                    DisableOrEnableInput((DigitalInputValue)value, InputSelect.Input2, newContainer);
                        break;
                case ParameterId2.DigitalInput3: //item 3 
                    DisableOrEnableInput((DigitalInputValue)value, InputSelect.Input3, newContainer);
                        break;
                case ParameterId2.DigitalInput4: //item 4 
                    DisableOrEnableInput((DigitalInputValue)value, InputSelect.Input4, newContainer);
                        break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unable to write digital input value using id {0}", ParameterId));
            }
        }
      
        /// <summary>
        /// Returns the stored list instance built in the constructor on every call.
        /// </summary>
        protected override IList<ChoiceOptionBase> OptionList
        {
            get { return _safetyParameterList; }
        }

        /// <summary>
        /// Order matters here. The two clearing calls must run before the switch. Otherwise a
        /// function previously assigned to this input would stay set alongside the new one, and
        /// choosing None would not release the input.
        /// </summary>
        private void DisableOrEnableInput(DigitalInputValue value, InputSelect digitalSelectValue, ActivityContext container)
        {
            // Releases this input from whatever function or functions named it before.
            WriteContainerAccordingToInputSelectI1(digitalSelectValue, container);
            // Disables the option-board pair for this input. Each function case below turns it
            // back on; None does not.
            WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, false);

            // Each case sets only the selection field or fields for its function and then
            // re-enables the channel pair. The input therefore ends up enabled and assigned to
            // exactly the chosen function.
            switch (value)
            {
                case DigitalInputValue.Acknowledge:
                    WriteContainerAccordingToInputSelectSdtAcknowledge(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Reset:
                    WriteContainerAccordingToInputSelectSdtReset(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                // The only choice that writes two fields. GetDigitalInputValue recognises it by
                // both SckInputSelect and ArsInputSelect naming this input.
                case DigitalInputValue.AcknowledgeAndReset:
                    WriteContainerAccordingToInputSelectSdtAcknowledge(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectSdtReset(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                // StoAndSbc is stored in StoInputSelect alone.
                case DigitalInputValue.StoAndSbc:
                    WriteContainerAccordingToInputSelectSdtSto(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Ss1:
                    WriteContainerAccordingToInputSelectSdtSs1(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                // The ramp variants write the ramp select fields instead of Ss1InputSelect or
                // Ss2InputSelect, which stay cleared from the step above.
                case DigitalInputValue.Ss1Ramp:
                    WriteContainerAccordingToInputSelectSdtSs1Ramp(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Ss2AndSos:
                    WriteContainerAccordingToInputSelectSdtSs2(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Ss2Ramp:
                    WriteContainerAccordingToInputSelectSdtSs2Ramp(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Sqs:
                    WriteContainerAccordingToInputSelectSdtSqs(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Sls1:
                    WriteContainerAccordingToInputSelectSdtSls1(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Sls2:
                    WriteContainerAccordingToInputSelectSdtSls2(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Ssr:
                    WriteContainerAccordingToInputSelectSdtSsr(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.SdIplus:
                    WriteContainerAccordingToInputSelectSdtSdIplus(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.SdIminus:
                    WriteContainerAccordingToInputSelectSdtSdIminus(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Sar:
                    WriteContainerAccordingToInputSelectSdtSar(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                // SsmInputSelect is of type SafetyState, so its setter converts the input by
                // numeric value.
                case DigitalInputValue.Ssm:
                    WriteContainerAccordingToInputSelectSdtSsm(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;
                case DigitalInputValue.Sms:
                    WriteContainerAccordingToInputSelectSdtSms(digitalSelectValue, container);
                    WriteContainerAccordingToInputSelectI2(digitalSelectValue, container, true);
                        break;

                // The input stays released from all functions, with its option-board pair left
                // disabled by the earlier call.
                case DigitalInputValue.None:                
                    /* No action to be taken */
                        break;
                // Reached only for a value with no case. By then, the clearing and disabling above
                // have already been written to the container.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Failed to write value {0} to Digital Input {1}", value, ParameterId));
            }
        }

        /// <summary>
        /// Input numbers are offset by one against the option-board channels: Input1 drives I2,
        /// Input2 drives I3, Input3 drives I4 and Input4 drives I5. The same bool goes to the two
        /// Sto flags and the channel configuration, so the flags and the channels always agree.
        /// </summary>
        private void WriteContainerAccordingToInputSelectI2(InputSelect inputSelected, ActivityContext container, bool enabled)
        {
            switch (inputSelected)
            {
                case InputSelect.Input1:
                    // These two flags are written again inside ConfigureOptionBoardI2 with the
                    // same value, so the outcome does not depend on which write comes first.
                    container.StoFromSbcEnableFromOptionBoardI2 = enabled;
                    container.StoEnableFromOptionBoardI2 = enabled;
                    ConfigureOptionBoardI2(container, enabled);
                        break;

                case InputSelect.Input2:
                    container.StoFromSbcEnableFromOptionBoardI3 = enabled;
                    container.StoEnableFromOptionBoardI3 = enabled;
                    ConfigureOptionBoardI3(container, enabled);
                        break;

                case InputSelect.Input3:
                    container.StoFromSbcEnableFromOptionBoardI4 = enabled;
                    container.StoEnableFromOptionBoardI4 = enabled;
                    ConfigureOptionBoardI4(container, enabled);
                        break;

                case InputSelect.Input4:
                    container.StoFromSbcEnableFromOptionBoardI5 = enabled;
                    container.StoEnableFromOptionBoardI5 = enabled;
                    ConfigureOptionBoardI5(container, enabled);
                        break;
                default:
                    // InputSelect.None or any other value lands here. SetIntValue only passes the
                    // four input values.
                    throw new InvalidOperationException(string.Format("Calling DisableOrEnableInput InputSelect value {0} is illegal", inputSelected));
            }
        }

        /// <summary>
        /// Enabling sets channels A and B both High, enabled and monitored. Disabling sets both
        /// Low, disabled and unmonitored. Invert is false in both cases.
        /// </summary>
        private void ConfigureOptionBoardI2(ActivityContext container, bool enabled)
        {
            container.StoFromSbcEnableFromOptionBoardI2 = enabled;
            container.StoEnableFromOptionBoardI2 = enabled;
            // The early return keeps the disabled block below from overwriting the enabled
            // settings.
            if (enabled)
            {
                container.OptionBoardI2LevelA = SignalLevel.High;
                container.OptionBoardI2InvertA = false;
                container.OptionBoardI2EnableA = true;
                container.OptionBoardI2MonitorA = true;
                container.OptionBoardI2LevelB = SignalLevel.High;
                container.OptionBoardI2InvertB = false;
                container.OptionBoardI2EnableB = true;
                container.OptionBoardI2MonitorB = true;
                return;
            }
            container.OptionBoardI2LevelA = SignalLevel.Low;
            container.OptionBoardI2InvertA = false;
            container.OptionBoardI2EnableA = false;
            container.OptionBoardI2MonitorA = false;
            container.OptionBoardI2LevelB = SignalLevel.Low;
            container.OptionBoardI2InvertB = false;
            container.OptionBoardI2EnableB = false;
            container.OptionBoardI2MonitorB = false;
        }

        /// <summary>
        /// Same layout as ConfigureOptionBoardI2, applied to the I3 fields used by Input2.
        /// </summary>
        private void ConfigureOptionBoardI3(ActivityContext container, bool enabled)
        {
            container.StoFromSbcEnableFromOptionBoardI3 = enabled;
            container.StoEnableFromOptionBoardI3 = enabled;
            if (enabled)
            {
                container.OptionBoardI3LevelA = SignalLevel.High;
                container.OptionBoardI3InvertA = false;
                container.OptionBoardI3EnableA = true;
                container.OptionBoardI3MonitorA = true;
                container.OptionBoardI3LevelB = SignalLevel.High;
                container.OptionBoardI3InvertB = false;
                container.OptionBoardI3EnableB = true;
                container.OptionBoardI3MonitorB = true;
                return;
            }
            container.OptionBoardI3LevelA = SignalLevel.Low;
            container.OptionBoardI3InvertA = false;
            container.OptionBoardI3EnableA = false;
            container.OptionBoardI3MonitorA = false;
            container.OptionBoardI3LevelB = SignalLevel.Low;
            container.OptionBoardI3InvertB = false;
            container.OptionBoardI3EnableB = false;
            container.OptionBoardI3MonitorB = false;
        }

        /// <summary>
        /// Same layout as ConfigureOptionBoardI2, applied to the I4 fields used by Input3.
        /// </summary>
        private void ConfigureOptionBoardI4(ActivityContext container, bool enabled)
        {
            container.StoFromSbcEnableFromOptionBoardI4 = enabled;
            container.StoEnableFromOptionBoardI4 = enabled;
            if (enabled)
            {
                container.OptionBoardI4LevelA = SignalLevel.High;
                container.OptionBoardI4InvertA = false;
                container.OptionBoardI4EnableA = true;
                container.OptionBoardI4MonitorA = true;
                container.OptionBoardI4LevelB = SignalLevel.High;
                container.OptionBoardI4InvertB = false;
                container.OptionBoardI4EnableB = true;
                container.OptionBoardI4MonitorB = true;
                return;
            }
            container.OptionBoardI4LevelA = SignalLevel.Low;
            container.OptionBoardI4InvertA = false;
            container.OptionBoardI4EnableA = false;
            container.OptionBoardI4MonitorA = false;
            container.OptionBoardI4LevelB = SignalLevel.Low;
            container.OptionBoardI4InvertB = false;
            container.OptionBoardI4EnableB = false;
            container.OptionBoardI4MonitorB = false;
        }

        /// <summary>
        /// Same layout as ConfigureOptionBoardI2, applied to the I5 fields used by Input4.
        /// </summary>
        private void ConfigureOptionBoardI5(ActivityContext container, bool enabled)
        {
            container.StoFromSbcEnableFromOptionBoardI5 = enabled;
            container.StoEnableFromOptionBoardI5 = enabled;
            if (enabled)
            {
                container.OptionBoardI5LevelA = SignalLevel.High;
                container.OptionBoardI5InvertA = false;
                container.OptionBoardI5EnableA = true;
                container.OptionBoardI5MonitorA = true;
                container.OptionBoardI5LevelB = SignalLevel.High;
                container.OptionBoardI5InvertB = false;
                container.OptionBoardI5EnableB = true;
                container.OptionBoardI5MonitorB = true;
                return;
            }
            container.OptionBoardI5LevelA = SignalLevel.Low;
            container.OptionBoardI5InvertA = false;
            container.OptionBoardI5EnableA = false;
            container.OptionBoardI5MonitorA = false;
            container.OptionBoardI5LevelB = SignalLevel.Low;
            container.OptionBoardI5InvertB = false;
            container.OptionBoardI5EnableB = false;
            container.OptionBoardI5MonitorB = false;
        }

        /// <summary>
        /// Resets every selection field that currently names inputSelected to its empty state.
        /// Fields naming other inputs are left alone, so other inputs keep their functions. Every
        /// field set by the function setters below is covered here, and this must stay true when a
        /// function is added.
        /// </summary>
        private void WriteContainerAccordingToInputSelectI1(InputSelect inputSelected, ActivityContext container)
        {
            //Zero out
            if (container.SckInputSelect == inputSelected)
            {
                container.SckInputSelect = InputSelect.None;
            }
            if (container.ArsInputSelect == inputSelected)
            {
                container.ArsInputSelect = InputSelect.None;
            }
            if (container.StoInputSelect == inputSelected)
            {
                container.StoInputSelect = InputSelect.None;
            }
            if (container.Ss1InputSelect == inputSelected)
            {
                container.Ss1InputSelect = InputSelect.None;
            }
            if (container.Ss2InputSelect == inputSelected)
            {
                container.Ss2InputSelect = InputSelect.None;
            }
            if (container.Sqs1InputSelect == inputSelected)
            {
                container.Sqs1InputSelect = InputSelect.None;
            }
            if (container.Sls1InputSelect == inputSelected)
            {
                container.Sls1InputSelect = InputSelect.None;
            }
            if (container.Sls2InputSelect == inputSelected)
            {
                container.Sls2InputSelect = InputSelect.None;
            }
            if (container.SsrInputSelect == inputSelected)
            {
                container.SsrInputSelect = InputSelect.None;
            }
            if (container.SdiPlusInputSelect == inputSelected)
            {
                container.SdiPlusInputSelect = InputSelect.None;
            }
            if (container.SdiMinusInputSelect == inputSelected)
            {
                container.SdiMinusInputSelect = InputSelect.None;
            }
            if (container.SarInputSelect == inputSelected)
            {
                container.SarInputSelect = InputSelect.None;
            }
            // SsmInputSelect is a SafetyState, so both sides are compared as integers. It is reset
            // to SafetyState.None rather than InputSelect.None.
            if ((int)container.SsmInputSelect == (int)inputSelected)
            {
                container.SsmInputSelect = SafetyState.None;
            }
            if (container.SmsInputSelect == inputSelected)
            {
                container.SmsInputSelect = InputSelect.None;
            }
            // The ramp selects use Ss1AndSs2RampSelectEnum and are compared with the input as
            // integers. Their cleared state is Both, not a None value.
            if ((int)container.Ss1RampSelect == (int)inputSelected)
            {
                container.Ss1RampSelect = Ss1AndSs2RampSelectEnum.Both;
            }
            if ((int)container.Ss2RampSelect == (int)inputSelected)
            {
                container.Ss2RampSelect = Ss1AndSs2RampSelectEnum.Both;
            }
        }

        /// <summary>
        /// Each setter from here on writes one selection field with the given input and nothing
        /// else. The mapping from function to field must match both the checks in
        /// GetDigitalInputValue and the clears in WriteContainerAccordingToInputSelectI1.
        /// </summary>
        private void WriteContainerAccordingToInputSelectSdtSdIplus(InputSelect inputSelected, ActivityContext container)
        {
            container.SdiPlusInputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSdIminus(InputSelect inputSelected, ActivityContext container)
        {
            container.SdiMinusInputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSar(InputSelect inputSelected, ActivityContext container)
        {
            container.SarInputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSsr(InputSelect inputSelected, ActivityContext container)
        {
            container.SsrInputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSls2(InputSelect inputSelected, ActivityContext container)
        {
            container.Sls2InputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSls1(InputSelect inputSelected, ActivityContext container)
        {
            container.Sls1InputSelect = inputSelected;
        }

        /// <summary>
        /// The Sqs choice is kept in Sqs1InputSelect.
        /// </summary>
        private void WriteContainerAccordingToInputSelectSdtSqs(InputSelect inputSelected, ActivityContext container)
        {
            container.Sqs1InputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSs2Ramp(InputSelect inputSelected, ActivityContext container)
        {
            // Cast by numeric value from InputSelect into the ramp enum. For the same reason, the
            // clearing and reading code compare this field with the input as integers.
            container.Ss2RampSelect = (Ss1AndSs2RampSelectEnum)inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSs1Ramp(InputSelect inputSelected, ActivityContext container)
        {
            container.Ss1RampSelect = (Ss1AndSs2RampSelectEnum)inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSs2(InputSelect inputSelected, ActivityContext container)
        {
            container.Ss2InputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSs1(InputSelect inputSelected, ActivityContext container)
        {
            container.Ss1InputSelect = inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSsm(InputSelect inputSelected, ActivityContext container)
        {
            // Cast by numeric value into SafetyState, matching the integer comparisons used when
            // clearing and reading SsmInputSelect.
            container.SsmInputSelect = (SafetyState)inputSelected;
        }

        private void WriteContainerAccordingToInputSelectSdtSms(InputSelect inputSelected, ActivityContext container)
        {
            container.SmsInputSelect = inputSelected;
        }

        /// <summary>
        /// The Acknowledge choice is kept in SckInputSelect.
        /// </summary>
        private void WriteContainerAccordingToInputSelectSdtAcknowledge(InputSelect inputSelected, ActivityContext container)
        {
            container.SckInputSelect = inputSelected;
        }

        /// <summary>
        /// The Reset choice is kept in ArsInputSelect.
        /// </summary>
        private void WriteContainerAccordingToInputSelectSdtReset(InputSelect inputSelected, ActivityContext container)
        {
            container.ArsInputSelect = inputSelected;
        }

        /// <summary>
        /// The StoAndSbc choice is kept in StoInputSelect.
        /// </summary>
        private void WriteContainerAccordingToInputSelectSdtSto(InputSelect inputSelected, ActivityContext container)
        {
            container.StoInputSelect = inputSelected;
        }

        /// <summary>
        /// Reads back the choice for this instance's input and returns its integer form, the same
        /// numbers the option list uses. A value written through SetIntValue reads back unchanged
        /// as long as no earlier-checked field also names this input.
        /// </summary>
        protected override int GetIntValue(ActivityContext container)
        {
            DigitalInputValue val;

            switch (ParameterId)
            {
                case ParameterId2.DigitalInput1: //item 1 
                    val = GetDigitalInputValue(InputSelect.Input1, container);
                        break;
                case ParameterId2.DigitalInput2: //item 2 
                    val = GetDigitalInputValue(InputSelect.Input2, container);
                        break;
                case ParameterId2.DigitalInput3: //item 3 
                    val = GetDigitalInputValue(InputSelect.Input3, container);
                        break;
                case ParameterId2.DigitalInput4: //item 4 
                    val = GetDigitalInputValue(InputSelect.Input4, container);
                        break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unable to read digital input value using id {0}", ParameterId));
            }
			
            // Convert.ToInt32 on the enum gives its underlying integer.
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Checks fields in a fixed order and returns the first match, so when several fields name
        /// the same input, the earlier check wins. Example: if SckInputSelect and ArsInputSelect
        /// are both Input3, the first test returns AcknowledgeAndReset. If only ArsInputSelect is
        /// Input3, both Sck tests fail and Reset is returned.
        /// </summary>
        private DigitalInputValue GetDigitalInputValue(InputSelect digitalSelect, ActivityContext container)
        {
            // The combined check must come before the single Acknowledge and Reset checks.
            // Otherwise an input holding both would read back as plain Acknowledge.
            if (container.SckInputSelect == digitalSelect)
            {
                if (container.ArsInputSelect == digitalSelect)
                    return DigitalInputValue.AcknowledgeAndReset;
            }

            if (container.SckInputSelect == digitalSelect)
                return  DigitalInputValue.Acknowledge;
            
            if (container.ArsInputSelect == digitalSelect)
                return  DigitalInputValue.Reset;
            
            if (container.StoInputSelect == digitalSelect)
                return  DigitalInputValue.StoAndSbc;
            
            if (container.Ss1InputSelect == digitalSelect)
                return  DigitalInputValue.Ss1;
            
            if (container.Ss2InputSelect == digitalSelect)
                return  DigitalInputValue.Ss2AndSos;
            
            if (container.Sqs1InputSelect == digitalSelect)
                return  DigitalInputValue.Sqs;
            
            if (container.Sls1InputSelect == digitalSelect)
                return  DigitalInputValue.Sls1;
            
            if (container.Sls2InputSelect == digitalSelect)
                return  DigitalInputValue.Sls2;
            
            if (container.SsrInputSelect == digitalSelect)
                return  DigitalInputValue.Ssr;
            
            if (container.SdiPlusInputSelect == digitalSelect)
                return  DigitalInputValue.SdIplus;
            
            if (container.SdiMinusInputSelect == digitalSelect)
                return  DigitalInputValue.SdIminus;
            
            if (container.SarInputSelect == digitalSelect)
                return  DigitalInputValue.Sar;
            
            // SsmInputSelect is a SafetyState, and the ramp selects below use their own enum, so
            // these three checks compare integer values.
            if ((int)container.SsmInputSelect == (int)digitalSelect)
                return  DigitalInputValue.Ssm;
            
            if (container.SmsInputSelect == digitalSelect)
                return  DigitalInputValue.Sms;
            
            // The ramp checks come last, after Ss1 and Ss2 and every other function.
            if ((int)container.Ss1RampSelect == (int)digitalSelect)
                return  DigitalInputValue.Ss1Ramp;
            
            if ((int)container.Ss2RampSelect == (int)digitalSelect)
                return  DigitalInputValue.Ss2Ramp;
            
            // Returned when no field names this input, which is also the state left by writing
            // None.
            return DigitalInputValue.None;
        }

        /// <summary>
        /// Builds the StoAndSbc conditions: an existence condition for Sto, then the other-input
        /// conditions from ParamIds.
        /// </summary>
        private IEnumerable<ICondition> StoMethodResolverCalc()
        {
            var list = new List<ICondition>();
            // The same condition that CompleteLocationIdAndValuePair would build for
            // ParameterKind.Sto, written inline.
            var parameterValueId = new SafetyFunctionExistsCondition(ParameterKind.Sto, false);
            list.Add(parameterValueId);
            list.AddRange(ParamIds(DigitalInputValue.StoAndSbc));

            return list;
        }

        /// <summary>
        /// Pattern shared by the resolvers down to SmsMethodResolverCalc: one existence condition
        /// for the related safety function, then three conditions from ParamIds comparing the other
        /// inputs with this option's value.
        /// </summary>
        private IEnumerable<ICondition> Ss1MethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ss1));
            list.AddRange(ParamIds(DigitalInputValue.Ss1));

            return list;
        }

        /// <summary>
        /// Uses the same Ss1 existence condition as Ss1MethodResolverCalc. Only the value passed to
        /// ParamIds differs; Ss2 and Ss2Ramp pair up the same way.
        /// </summary>
        private IEnumerable<ICondition> Ss1RampMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ss1));
            list.AddRange(ParamIds(DigitalInputValue.Ss1Ramp));

            return list;
        }

        private IEnumerable<ICondition> Ss2MethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ss2));
            list.AddRange(ParamIds(DigitalInputValue.Ss2AndSos));

            return list;
        }

        private IEnumerable<ICondition> Ss2RampMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ss2));
            list.AddRange(ParamIds(DigitalInputValue.Ss2Ramp));

            return list;
        }

        private IEnumerable<ICondition> SqsMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sqs));
            list.AddRange(ParamIds(DigitalInputValue.Sqs));

            return list;
        }

        /// <summary>
        /// Sls1 and Sls2 both depend on ParameterKind.Sls and differ only in the value passed to
        /// ParamIds.
        /// </summary>
        private IEnumerable<ICondition> Sls1MethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sls));
            list.AddRange(ParamIds(DigitalInputValue.Sls1));

            return list;
        }

        private IEnumerable<ICondition> Sls2MethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sls));
            list.AddRange(ParamIds(DigitalInputValue.Sls2));

            return list;
        }

        private IEnumerable<ICondition> SsrMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ssr));
            list.AddRange(ParamIds(DigitalInputValue.Ssr));

            return list;
        }

        /// <summary>
        /// SdIplus and SdIminus both use ParameterKind.Sdi.
        /// </summary>
        private IEnumerable<ICondition> SdUpMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sdi));
            list.AddRange(ParamIds(DigitalInputValue.SdIplus));

            return list;
        }

        private IEnumerable<ICondition> SdDownMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sdi));
            list.AddRange(ParamIds(DigitalInputValue.SdIminus));

            return list;
        }

        private IEnumerable<ICondition> SarMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sar));
            list.AddRange(ParamIds(DigitalInputValue.Sar));

            return list;
        }

        /// <summary>
        /// Ssm is the only option with three kinds of condition: a check on the SselSscmMaxTempSscm
        /// parameter under Ssm, then the existence condition, then the other-input conditions.
        /// </summary>
        private IEnumerable<ICondition> SsmMethodResolverCalc()
        {
            var list = new List<ICondition>();
            // Convert.ToInt32(true) is 1, so the referenced parameter is compared with 1.
            var parameterValueId = new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Ssm, ParameterId2.SselSscmMaxTempSscm), Convert.ToInt32(true));
            list.Add(parameterValueId);
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Ssm));
            list.AddRange(ParamIds(DigitalInputValue.Ssm));

            return list;
        }

        private IEnumerable<ICondition> SmsMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.Add(CompleteLocationIdAndValuePair(ParameterKind.Sms));
            list.AddRange(ParamIds(DigitalInputValue.Sms));

            return list;
        }

        /// <summary>
        /// Acknowledge gets six conditions and no existence condition: the other three inputs
        /// compared first with Acknowledge and then with AcknowledgeAndReset.
        /// </summary>
        private IEnumerable<ICondition> AcknowledgeMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.AddRange(ParamIds(DigitalInputValue.Acknowledge));
            list.AddRange(ParamIds(DigitalInputValue.AcknowledgeAndReset));
            return list;
        }

        /// <summary>
        /// Returns only the three conditions for AcknowledgeAndReset itself. Unlike Acknowledge and
        /// Reset, it adds none for the single-function values.
        /// </summary>
        private IEnumerable<ICondition> AcknowledgeAndResetMethodResolverCalc()
        {            
            return ParamIds(DigitalInputValue.AcknowledgeAndReset);
        }

        /// <summary>
        /// Mirrors AcknowledgeMethodResolverCalc, with Reset in place of Acknowledge.
        /// </summary>
        private IEnumerable<ICondition> ResetMethodResolverCalc()
        {
            var list = new List<ICondition>();
            list.AddRange(ParamIds(DigitalInputValue.Reset));
            list.AddRange(ParamIds(DigitalInputValue.AcknowledgeAndReset));

            return list;
        }        

        /// <summary>
        /// Always passes false together with the given kind. Every resolver uses this except Sto,
        /// which builds the same object inline, and the three acknowledge and reset resolvers,
        /// which add no existence condition.
        /// </summary>
        private ICondition CompleteLocationIdAndValuePair(ParameterKind parameterKind)
        {
            return new SafetyFunctionExistsCondition(parameterKind, false);
        }

        /// <summary>
        /// Builds one condition per other input, each comparing that input's parameter with val.
        /// Example: for DigitalInput3 and Sls1, the list holds DigitalInput2, DigitalInput1 and
        /// DigitalInput4, each paired with the integer of Sls1. The order differs between inputs,
        /// but the set is always the other three.
        /// </summary>
        private IEnumerable<ICondition> ParamIds(DigitalInputValue val)
        {
            var list = new List<ICondition>();

            if (ParameterId == ParameterId2.DigitalInput1)//which = 1
            {                
                list.Add(AssignInput2Select(val));                
                list.Add(AssignInput3Select(val));
                list.Add(AssignInput4Select(val));
            }
            else if (ParameterId == ParameterId2.DigitalInput2)//which = 2
            {                                
                list.Add(AssignInput1Select(val));
                list.Add(AssignInput3Select(val));
                list.Add(AssignInput4Select(val));                
            }
            else if (ParameterId == ParameterId2.DigitalInput3)//which = 3
            {                
                list.Add(AssignInput2Select(val));                
                list.Add(AssignInput1Select(val));
                list.Add(AssignInput4Select(val));
            }
            else if (ParameterId == ParameterId2.DigitalInput4)//which = 4
            {                
                list.Add(AssignInput2Select(val));                                
                list.Add(AssignInput3Select(val));
                list.Add(AssignInput1Select(val));
            }
           
            // For a ParameterId outside the four inputs, no branch matches and the list is empty.
            return list;
        }

        /// <summary>
        /// The four AssignInputNSelect helpers differ only in the referenced input. Each uses
        /// ParameterKind.Input_Output and the integer form of val, the same numbers the option list
        /// stores.
        /// </summary>
        private ICondition AssignInput1Select(DigitalInputValue val)
        {
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalInput1), Convert.ToInt32(val));
        }

        private ICondition AssignInput2Select(DigitalInputValue val)
        {
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalInput2), Convert.ToInt32(val));
        }

        private ICondition AssignInput3Select(DigitalInputValue val)
        {
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalInput3), Convert.ToInt32(val));
        }

        /// <summary>
        /// Used by ParamIds for every input except DigitalInput4 itself.
        /// </summary>
        private ICondition AssignInput4Select(DigitalInputValue val)
        {
            return new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalInput4), Convert.ToInt32(val));
        }
    }
}
