/*
 * Builds the configuration definition of the SS2 safety function: its parameters, the images shown
 * for each monitoring selection, the dependencies between operands and selector values, and the
 * plausibility checks. The constructor creates each parameter object once and shares those
 * instances between the parameter list, the image positions, the dependency entries and the
 * checks. CreateSettings runs last, so the checks refer to those same instances. The finished
 * collections are stored in read-only fields and returned unchanged by the overridden properties.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using Safe.Adapter.SafetyFunction.Enums;
namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    /// <summary>
    /// Passes the icon file name, two false flags and the Ss2 function id to the base definition;
    /// every collection it exposes is fixed once construction ends.
    /// </summary>
    public class Ss2RampFunction : SafetyFunctionDefinition
    {

        /// <summary>
        /// Conditional images, one per monitoring selector value; each carries the parameter
        /// positions to draw on it.
        /// </summary>
        readonly IEnumerable<IPage> images;
        /// <summary>
        /// Parameter objects in display order: acknowledge mode, monitoring selector, ramp select,
        /// delay, limit, bias, gain.
        /// </summary>
        readonly IEnumerable<ConfigItem> parameters;
        /// <summary>
        /// Dependency entries linking operand lists to a selector value or a ramp selection.
        /// </summary>
        readonly IEnumerable<IBinding> dependencies;
        readonly IEnumerable<Encoder> conditions;
        /// <summary>
        /// Validation rules built by CreateSettings.
        /// </summary>
        readonly IEnumerable<ICheck> settings;

        /// <summary>
        /// The four digital input parameters are each paired with the output module in a ramp
        /// condition. The two operand lists are tied to the ramp selection values Ramp1 and Ramp2.
        /// </summary>
        public Ss2RampFunction(DigitalInputSelectParameter digitalInput1, DigitalInputSelectParameter digitalInput2, DigitalInputSelectParameter digitalInput3, DigitalInputSelectParameter digitalInput4, DigitalOutputModule outputModule, IList<IOperand> sTypeOperands, IList<IOperand> iTypeOperands) : base("SS2-icon.svg", false, ParameterKind.Ss2, false)
        {
            // Three condition lists with different reach: monitoring covers two selector values,
            // ramp adds the four digital inputs, and bias covers only the Time value.
            var monitoringConditions = new List<ICondition>();
            var rampConditions = new List<ICondition>();
            var biasConditions = new List<ICondition>();
            // One selector instance is shared by every condition, image and check below, so they
            // all react to the same selection.
            var monitoringSelector = new MonitoringSelector();
            // Convert.ToInt32 turns each enum member into its underlying integer, which is the
            // form the conditions and the check expressions compare against.
            monitoringConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
            monitoringConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
            // The ramp conditions start with both monitoring conditions and then add one condition
            // per digital input set to Ss2Ramp, six entries in all.
            rampConditions.AddRange(monitoringConditions);
            rampConditions.Add(new SafetyFunctionCondition(digitalInput1, outputModule, Convert.ToInt32(DigitalInputValue.Ss2Ramp)));
            rampConditions.Add(new SafetyFunctionCondition(digitalInput2, outputModule, Convert.ToInt32(DigitalInputValue.Ss2Ramp)));
            rampConditions.Add(new SafetyFunctionCondition(digitalInput3, outputModule, Convert.ToInt32(DigitalInputValue.Ss2Ramp)));
            rampConditions.Add(new SafetyFunctionCondition(digitalInput4, outputModule, Convert.ToInt32(DigitalInputValue.Ss2Ramp)));

            // Bias is tied only to the Time selection. In CreateSettings, its check also applies
            // under TimeZeroSpeedRamp.
            biasConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));

            // Ramp select receives the six ramp conditions; limit receives the two monitoring
            // conditions; delay takes no conditions.
            var rampSelect = new RampSelectParameter(ParameterId2.ConfigurationParameterSfSs2RampSelect, SafetyGroupNames.Ss2Group, rampConditions);
            var delay = new DelaySetting();
            var limit = new LimitSetting(monitoringConditions);
            var bias = new BiasSetting(biasConditions);
            // Gain is created with null instead of a condition list.
            var gain = new GainSetting2(null);
            // The acknowledge-mode parameter is created inline here, so no other structure below
            // refers to it.
            var functionParameters = new List<ConfigItem>(
                new ConfigItem[] 
                {
                    new AcknowledgeModeParameter(ParameterId2.ConfigurationParameterSfAcknowledgeModeSs2, SafetyGroupNames.Ss2Group, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"),
                    monitoringSelector,
                    rampSelect,
                    delay,
                    limit,
                    bias,
                    gain
                });

            // Positions for the Time image: only delay and gain are placed.
            var firstPositions = new List<ParameterPosition>();
                        firstPositions.Add(new ParameterPosition(delay, 0.46, 0.74));
                        firstPositions.Add(new ParameterPosition(gain, 0.85, 0.26));

            // Positions for the TimeZeroSpeed image: bias is added, and delay and gain get
            // different coordinates from the first set.
            var secondPositions = new List<ParameterPosition>();
                        secondPositions.Add(new ParameterPosition(delay, 0.43, 0.97));
                        secondPositions.Add(new ParameterPosition(bias, 0.51, 0.84));
                        secondPositions.Add(new ParameterPosition(gain, 0.85, 0.43));

            // Positions for the TimeZeroSpeedRamp image: the same as the second set plus limit.
            var thirdPositions = new List<ParameterPosition>();
                        thirdPositions.Add(new ParameterPosition(delay, 0.43, 0.97));
                        thirdPositions.Add(new ParameterPosition(limit, 0.29, 0.84));
                        thirdPositions.Add(new ParameterPosition(bias, 0.51, 0.84));
                        thirdPositions.Add(new ParameterPosition(gain, 0.85, 0.43));

            // Each entry pairs a list of operands with a parameter and one of its integer values.
            var functionDependencies = new List<DependentParameterCondition>();

                        // The S-type operands go with ramp selection Ramp1, and the I-type
                        // operands go with Ramp2.
                        functionDependencies.Add(new DependentParameterCondition(sTypeOperands, rampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp1)));
                        functionDependencies.Add(new DependentParameterCondition(iTypeOperands, rampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp2)));
                        // A single reference to the SS2 deceleration parameter is reused in the
                        // three entries below.
                        var decelerationReference = new SafetyParameterReference(ParameterKind.Ss2, ParameterId2.Ss2Deceleration);
                        // The deceleration reference is registered three times, once for each
                        // selector value: TimeZeroSpeedRamp, Time and TimeZeroSpeed.
                        functionDependencies.Add(new DependentParameterCondition(new List<IOperand>
                            {
                                decelerationReference
                             }, monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp)));
                        functionDependencies.Add(new DependentParameterCondition(new List<IOperand>
                            {
                                decelerationReference
                             }, monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        functionDependencies.Add(new DependentParameterCondition(new List<IOperand>
                            {
                                decelerationReference
                             }, monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));



            // The images are keyed on single selector values: Time, TimeZeroSpeed and
            // TimeZeroSpeedRamp.
            var functionImages = new List<ConditionalImage>();

            // Each image has a one-term condition on the selector and the position list built
            // above for that selection.
            functionImages.Add(new ConditionalImage("SS2_SOS_1.svg", new List<ConditionTerm> { 
                                new ParameterCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time))
                            }, firstPositions));
            functionImages.Add(new ConditionalImage("SS2_SOS_2.svg", new List<ConditionTerm> {
                                new ParameterCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed))
                            }, secondPositions));
            // The third image is the only one that places the limit parameter.
            functionImages.Add(new ConditionalImage("SS2_SOS_3.svg", new List<ConditionTerm> { 
                                new ParameterCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp))
                            }, thirdPositions));
            // The local lists are stored as IEnumerable, so callers get the same list instances
            // the constructor built.
            images = functionImages;
            parameters = functionParameters;
            dependencies = functionDependencies;
            // Called after all parameters exist, so every check can reference the instances
            // already placed in the parameter list.
            settings = CreateSettings(gain, monitoringSelector, limit, bias, delay);
        }


        /// <summary>
        /// Returns the image list built in the constructor.
        /// </summary>
        public override IEnumerable<IPage> FunctionImages 
        {
            get 
            {
                return images;
            }
        }

        /// <summary>
        /// Returns the parameter list in the order it was built.
        /// </summary>
        public override IEnumerable<ConfigItem> FunctionVariants 
        {
            get 
            {
                return parameters;
            }
        }

        /// <summary>
        /// Returns the dependency entries built in the constructor.
        /// </summary>
        public override IEnumerable<IBinding> FunctionDependencies 
        {
            get 
            {
                return dependencies;
            }
        }

        public override IEnumerable<Encoder> FunctionConditions 
        {
            get
            {
                return conditions;
            }
        }

        /// <summary>
        /// Returns the checks built by CreateSettings.
        /// </summary>
        public override IEnumerable<ICheck> FunctionSettings
        {
            get
            {
                return settings;
            }
        }


        /// <summary>
        /// Builds the check list in a fixed order. Each check holds an expression string, a message
        /// key, an optional list of selector or encoder conditions, and the operands it refers to.
        /// The {n} placeholders are filled by string.Format with parameter ids and integer enum
        /// values.
        /// </summary>
        IEnumerable<ICheck> CreateSettings(GainSetting2 gain, MonitoringSelector monitoringSelector, LimitSetting limit, BiasSetting bias, DelaySetting delay)
        {
                            // References to the limit, bias and delay parameters, used as operands
                            // of the two time checks.
                            var limitReference = new SafetyParameterReference(limit);
                            var biasReference = new SafetyParameterReference(bias);
                            var delayReference = new SafetyParameterReference(delay);

            // The returned list holds eleven checks, in the order they are added below.
            var checks = new List<ICheck>();

            // The Time and TimeZeroSpeed conditions, shared by the non-linear SOS check and the
            // S-ramp time check.
            var defaultConditions = new List<SafetyFunctionCondition>();
                        defaultConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        defaultConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
            // Compares the SS2 deceleration with the reciprocal of the encoder resolution. For
            // example, a resolution of 1000 gives 0.001. It has no condition list, and gain is its
            // only operand.
            checks.Add(new ValidationRule(string.Format("getParameterValue('{0}') < (1 / getParameterValue('{1}'))", ParameterId2.Ss2Deceleration, ParameterId2.EncoderResolution), PlausibilityMessageKeys.EncoderAccuracy, new IOperand[] 
                            {
                                new SafetyParameterReference(gain)
                            }));

            var limitConditions = new List<SafetyFunctionCondition>();
                        limitConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        limitConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
            // Compares Td1 with T1 scaled by 1000. For example, T1 = 2 gives 2000, so a Td1 of
            // 2500 makes the expression true. It applies under Time and TimeZeroSpeed, with limit
            // and delay as operands.
            checks.Add(new ValidationRule(string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000", ParameterId2.ConfigurationParameterSfSs2Td1, ParameterId2.ConfigurationParameterSfSs2T1), PlausibilityMessageKeys.SrsSf00224, limitConditions, new IOperand[]
                            {
                                limitReference,
                                delayReference
                             }));

            var biasConditions = new List<SafetyFunctionCondition>();
                        biasConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        biasConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeedRamp)));
            // Same comparison for Td2 against T1*1000, but it applies under Time and
            // TimeZeroSpeedRamp, with bias and delay as operands.
            checks.Add(new ValidationRule(string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000", ParameterId2.ConfigurationParameterSfSs2Td2, ParameterId2.ConfigurationParameterSfSs2T1), PlausibilityMessageKeys.SrsSf00225, biasConditions, new IOperand[]
                            {
                                biasReference,
                                delayReference
                             }));

            var sRampConditions = new List<SafetyFunctionCondition>();
                        sRampConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        sRampConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));

            // Placeholders are used out of order: {3} is SLS_S_NONLINEAR, {9} is Ramp1 and {8} is
            // Ss2Ramp. The expression is true when both S-ramp deceleration and time are 0 and
            // either the ramp select is non-linear or Ramp1, or any of the four inputs is set to
            // Ss2Ramp.
            checks.Add(new ValidationRule(string.Format("(getParameterValue('{0}') == 0) && (getParameterValue('{1}') == 0) && (getParameterValue('{2}')=={3} || getParameterValue('{2}')=={9} || getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8})", ParameterId2.Ss2SRampDeceleration, ParameterId2.Ss2SRampTime, ParameterId2.ConfigurationParameterSfSs2RampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.SLS_S_NONLINEAR), ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(DigitalInputValue.Ss2Ramp), Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp1)), PlausibilityMessageKeys.SrsSf00226, sRampConditions, new IOperand[0]));

            var iRampConditions = new List<SafetyFunctionCondition>();
                        iRampConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        iRampConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));

            // The I-ramp counterpart of the check above: it tests the I-ramp deceleration and
            // time, and {9} becomes Ramp2.
            checks.Add(new ValidationRule(string.Format("(getParameterValue('{0}') == 0) && (getParameterValue('{1}') == 0) && (getParameterValue('{2}')=={3} || getParameterValue('{2}')=={9} || getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8})", ParameterId2.Ss2IRampDeceleration, ParameterId2.Ss2IRampTime, ParameterId2.ConfigurationParameterSfSs2RampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.SLS_S_NONLINEAR), ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(DigitalInputValue.Ss2Ramp), Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp2)), PlausibilityMessageKeys.SrsSf00227, iRampConditions, new IOperand[0]));
                        
                            // Tests whether the supported-encoder parameter equals
                            // INCREMENTAL_ENCODER2_1. It has no condition list.
                            checks.Add(new ValidationRule(string.Format("getParameterValue('{0}') == {1}", ParameterId2.ConfigurationParameterSupportedEncoder, Convert.ToInt32(SupportedEncoderSelect.INCREMENTAL_ENCODER2_1)), PlausibilityMessageKeys.SrsSf00228, new IOperand[0]));
                        
                            // True when the SOS function is not included and none of the four
                            // digital inputs is set to Ss2AndSos.
                            checks.Add(new ValidationRule(string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})", ParameterKind.Sos, ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(DigitalInputValue.Ss2AndSos)), PlausibilityMessageKeys.SrsSf00229, new IOperand[0]));
                        
                            // True when SOS is not included and the ramp select is the non-linear
                            // value. It applies only under Time and TimeZeroSpeed.
                            checks.Add(new ValidationRule(string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') == {2})", ParameterKind.Sos, ParameterId2.ConfigurationParameterSfSs2RampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.SLS_S_NONLINEAR)), PlausibilityMessageKeys.SrsSf00230, defaultConditions, new IOperand[0]));
                        
                            // Tests Td1 against S-ramp time times 1000, with S-ramp time above 0,
                            // and the ramp select non-linear or Ramp1, or any input set to
                            // Ss2Ramp. For example, an S-ramp time of 3 requires Td1 to be at
                            // least 3000.
                            checks.Add(new ValidationRule(string.Format("(getParameterValue('{0}') >= getParameterValue('{1}')*1000) && (getParameterValue('{1}') > 0) && ((getParameterValue('{2}')=={3}||getParameterValue('{2}')=={9}) || (getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8}))", ParameterId2.ConfigurationParameterSfSs2Td1, ParameterId2.Ss2SRampTime, ParameterId2.ConfigurationParameterSfSs2RampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.SLS_S_NONLINEAR), ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(DigitalInputValue.Ss2Ramp), Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp1)), PlausibilityMessageKeys.SrsSf00735, defaultConditions, new IOperand[0]));

            var iRampTimeConditions = new List<SafetyFunctionCondition>();
                        iRampTimeConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.Time)));
                        iRampTimeConditions.Add(new SafetyFunctionCondition(monitoringSelector, Convert.ToInt32(MonitoringValue.TimeZeroSpeed)));
                        
                            // The I-ramp version of the check above: it uses I-ramp time and
                            // Ramp2, and it still compares against Td1.
                            checks.Add(new ValidationRule(string.Format("(getParameterValue('{0}') >= getParameterValue('{1}')*1000) && (getParameterValue('{1}') > 0) && ((getParameterValue('{2}')=={3}||getParameterValue('{2}')=={9}) || (getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8}))", ParameterId2.ConfigurationParameterSfSs2Td1, ParameterId2.Ss2IRampTime, ParameterId2.ConfigurationParameterSfSs2RampSelect, Convert.ToInt32(Ss1AndSs2RampSelectEnum.SLS_S_NONLINEAR), ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(DigitalInputValue.Ss2Ramp), Convert.ToInt32(Ss1AndSs2RampSelectEnum.Ramp2)), PlausibilityMessageKeys.SrsSf00736, iRampTimeConditions, new IOperand[0]));

            // These conditions refer to the supported-encoder entry of the general parameters, not
            // to the SS2 monitoring selector, and list four encoder selections.
            var encoderConditions = new List<SafetyFunctionCondition>();
                        encoderConditions.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), Convert.ToInt32(SupportedEncoderSelect.INCREMENTAL_ENCODER1_1)));
                        encoderConditions.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), Convert.ToInt32(SupportedEncoderSelect.ABSOLUTE_ENCODER1_1)));
                        encoderConditions.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), Convert.ToInt32(SupportedEncoderSelect.INCREMENTAL_NO_TEST_PULSES_ENCODER1_1)));
                        encoderConditions.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), Convert.ToInt32(SupportedEncoderSelect.INCREMENTAL_ON_THE_FLY1_1)));

            // The expression is the constant true, so this rule differs from the others only in
            // its four encoder conditions and its message key.
            checks.Add(new ValidationRule(string.Format("true"), PlausibilityMessageKeys.Ss2Encoder, encoderConditions, new IOperand[0]));

            // Returned as a List, which the constructor stores in the settings field.
            return checks;
        }
    }
}
