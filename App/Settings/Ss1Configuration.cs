/*
 * Builds, once in the constructor, the full description of the SS1 safety function: its
 * configuration items, three diagrams chosen by monitoring mode, two dependencies on the ramp
 * selection and nine expression-based plausibility rules. A single MonitoringStateSetting instance
 * links the parts. Its Time, TimeZeroSpeed and TimeZeroSpeedRamp values pick the diagram, and they
 * also appear in the conditions given to the ramp-select, threshold and offset settings and to
 * most rules. The four digital inputs and the output module enter only through the ramp-select
 * conditions, while the rules name parameters by id inside expression strings. The property
 * getters hand out the stored objects without recomputing them.
 */
using System;
using System.Collections.Generic;
using Safe.Core;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId; using Container = Safe.Core.Container;
    /// <summary>
    /// Класс, описывающий параметры функции безопасности.
    /// </summary>
    public class Ss1Configuration : SafetyFunctionDefinition
    {
        /// <summary>
        /// Параметры в конфигурации.
        /// </summary>
        private readonly IEnumerable<IPage> functionImages;

        /// <summary>
        /// Параметры в мониторинге.
        /// </summary>
        private readonly IEnumerable<ConfigItem> functionVariants;

        /// <summary>
        /// Параметры в тестировании.
        /// </summary>
        private readonly IEnumerable<IBinding> functionDependencies;

        /// <summary>
        /// Параметры в блокировке параметров.
        /// </summary>
        private readonly IEnumerable<Encoder> functionConditions;

        /// <summary>
        /// Параметры в блокировке ENGINEERING/OPERATOR.
        /// </summary>
        private readonly IEnumerable<ICheck> functionSettings;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref = "Ss1Configuration" />.
        /// </summary>
        /// <param name = "input1">
        /// Вход#1.
        /// </param>
        /// <param name = "input2">
        /// Вход#2.
        /// </param>
        /// <param name = "input3">
        /// Вход#3.
        /// </param>
        /// <param name = "input4">
        /// Вход#4.
        /// </param>
        /// <param name = "output">
        /// Выход.
        /// </param>
        /// <param name = "outputParameters">
        /// Параметры-выходы.
        /// </param>
        /// <param name = "inputParameters">
        /// Параметры-входы.
        /// </param>
        public Ss1Configuration(DigitalInputSelectParameter input1, DigitalInputSelectParameter input2, DigitalInputSelectParameter input3, DigitalInputSelectParameter input4, DigitalOutputModule output, IList<IOperand> outputParameters, IList<IOperand> inputParameters)
            : base(
             "SS1-icon.svg", false,
             ParameterKind.Ss1, false)
        {
            // The field is written again at the end of the constructor. A readonly field may be
            // assigned any number of times inside the constructor, so the value that remains is
            // the rule list from CreateValidationRules.
            this.functionSettings = null;
            // The three lists are filled from the same monitoringState object that later drives
            // the images and rules, so they all test one selection rather than separate copies.
            var monitoringConditions = new List<ICondition>();
            var rampSelectConditions = new List<ICondition>();
            var offsetConditions = new List<ICondition>();
            var monitoringState = new MonitoringStateSetting();
            // This list holds the Time and TimeZeroSpeed cases and becomes the threshold setting's
            // condition list further down.
            monitoringConditions.Add(
                new SafetyFunctionCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.Time)));
            monitoringConditions.Add(
                new SafetyFunctionCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            // AddRange copies the two entries into a separate list. Adding the input conditions
            // afterwards therefore leaves the threshold's list at two items.
            rampSelectConditions.AddRange(monitoringConditions);
            // Each input adds one condition pairing it with the output module and the Ss1Ramp
            // input value. The ramp selection ends up with six conditions: two monitoring values
            // and four inputs.
            rampSelectConditions.Add(
                new SafetyFunctionCondition(
                    input1,
                    output,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp)));
            rampSelectConditions.Add(
                new SafetyFunctionCondition(
                    input2,
                    output,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp)));
            rampSelectConditions.Add(
                new SafetyFunctionCondition(
                    input3,
                    output,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp)));
            rampSelectConditions.Add(
                new SafetyFunctionCondition(
                    input4,
                    output,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp)));
            // The offset gets only the Time condition. Time is also the only mode whose image does
            // not place the offset.
            offsetConditions.Add(
                new SafetyFunctionCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.Time)));
            // The ramp-select parameter is reused below as the target of both dependencies and
            // inside the validation rules.
            var rampSelect = new RampSelectParameter(
                ParameterId2.ConfigurationParameterSfSs1RampSelect, SafetyGroupNames.Ss1Group, rampSelectConditions);
            // Latency is built with no condition list and is placed on all three images.
            var latency = new LatencySetting();
            // The threshold receives Time and TimeZeroSpeed, the two modes whose images do not
            // place it. It appears only on the TimeZeroSpeedRamp image.
            var threshold = new ThresholdSetting(monitoringConditions);
            var offset = new OffsetSetting(offsetConditions);
            var variants = new List<ConfigItem>();
            // The acknowledge-mode item is the only variant not also referenced by the images or
            // rules. Its id is an integer cast to ParameterId2.
            variants.Add(
                new AcknowledgeModeParameter(
                    (ParameterId2)30,
                    SafetyGroupNames.Ss1Group,
                    "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"));
            variants.Add(monitoringState);
            variants.Add(rampSelect);
            variants.Add(latency);
            variants.Add(threshold);
            variants.Add(offset);
            // Each image has its own list of settings drawn on it, each with two numbers. Latency
            // is at 0.51/0.84 on the first image and at 0.56/0.97 on the other two, and the offset
            // is at 0.69/0.84 wherever it appears.
            var firstImagePositions = new List<IParameterLimit>();
            firstImagePositions.Add(new ParameterPosition(latency, 0.51d, 0.84d));
            var secondImagePositions = new List<ParameterPosition>();
            secondImagePositions.Add(new ParameterPosition(latency, 0.56d, 0.97d));
            secondImagePositions.Add(new ParameterPosition(offset, 0.69d, 0.84d));
            var thirdImagePositions = new List<ParameterPosition>();
            thirdImagePositions.Add(new ParameterPosition(latency, 0.56d, 0.97d));
            thirdImagePositions.Add(new ParameterPosition(threshold, 0.3d, 0.84d));
            thirdImagePositions.Add(new ParameterPosition(offset, 0.69d, 0.84d));
            // The outputParameters operands are tied to the ramp selection having the Ramp1 value
            // and the inputParameters operands to Ramp2, as the code pairs them.
            var dependencies = new List<DependentParameterCondition>();
            dependencies.Add(
                new DependentParameterCondition(
                    outputParameters,
                    rampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp1)));
            dependencies.Add(
                new DependentParameterCondition(
                    inputParameters,
                    rampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp2)));
            // Each of the three monitoring values selects exactly one image through a single
            // ParameterCondition: Time gives SS1_1, TimeZeroSpeed gives SS1_2 and
            // TimeZeroSpeedRamp gives SS1_3.
            var images = new List<ConditionalImage>();
            var firstImageConditions = new List<ConditionTerm>();
            firstImageConditions.Add(
                new ParameterCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.Time)));
            images.Add(
                new ConditionalImage("SS1_1.svg", firstImageConditions, firstImagePositions));
            var secondImageConditions = new List<ConditionTerm>();
            secondImageConditions.Add(
                new ParameterCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            images.Add(
                new ConditionalImage("SS1_2.svg", secondImageConditions, secondImagePositions));
            var thirdImageConditions = new List<ConditionTerm>();
            thirdImageConditions.Add(
                new ParameterCondition(
                    monitoringState,
                    Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeedRamp)));
            images.Add(
                new ConditionalImage("SS1_3.svg", thirdImageConditions, thirdImagePositions));
            // The concrete lists are kept behind IEnumerable, and the getters return these same
            // instances.
            this.functionImages = images;
            this.functionVariants = variants;
            this.functionDependencies = dependencies;
            // The rules wrap the five setting instances created above in references and
            // conditions. Rules and variants therefore point at the same objects, so this call has
            // to follow their construction.
            this.functionSettings = this.CreateValidationRules(monitoringState, rampSelect, threshold, latency, offset);
        }

        /// <summary>
        /// Получает параметры в конфигурации.
        /// </summary>
        public override IEnumerable<IPage> FunctionImages 
        { 
            // Yields the images in the order Time, TimeZeroSpeed, TimeZeroSpeedRamp.
            get { return this.functionImages; } 
        }

        /// <summary>
        /// Получает параметры в мониторинге.
        /// </summary>
        public override IEnumerable<ConfigItem> FunctionVariants 
        { 
            // Yields six items in insertion order: acknowledge mode, monitoring state, ramp
            // select, latency, threshold, offset.
            get { return this.functionVariants; } 
        }

        /// <summary>
        /// Получает параметры в тестировании.
        /// </summary>
        public override IEnumerable<IBinding> FunctionDependencies 
        { 
            // Yields two entries: the Ramp1 dependency for the output operands, then the Ramp2
            // dependency for the input operands.
            get { return this.functionDependencies; } 
        }

        /// <summary>
        /// Получает параметры в блокировке параметров.
        /// </summary>
        public override IEnumerable<Encoder> FunctionConditions 
        { 
            get { return this.functionConditions; } 
        }

        /// <summary>
        /// Получает параметры в блокировке ENGINEERING/OPERATOR.
        /// </summary>
        public override IEnumerable<ICheck> FunctionSettings 
        { 
            // Yields the nine rules built by CreateValidationRules, in the order they were added
            // to the list.
            get { return this.functionSettings; } 
        }

        /// <summary>
        /// Отдает параметры блокировки ENGINEERING/OPERATOR.
        /// </summary>
        /// <returns>Параметры блокировки ENGINEERING/OPERATOR.</returns>
        private IList<ICheck> CreateValidationRules(MonitoringStateSetting monitoringState, RampSelectParameter rampSelect, ThresholdSetting threshold, LatencySetting latency, OffsetSetting offset)
        {
            // The method reads only its arguments and returns a new list. Parameter ids are
            // formatted into quoted getParameterValue calls, and enum members are converted to
            // integers so each expression compares plain numbers.
            var thresholdReference = new SafetyParameterReference(threshold);
            var latencyReference = new SafetyParameterReference(latency);
            var offsetReference = new SafetyParameterReference(offset);
            var monitoringStateReference = new SafetyParameterReference(monitoringState);
            // These Time and TimeZeroSpeed conditions are consumed only by the fieldbus ramp rule.
            var rampSelectRuleConditions = new List<SafetyFunctionCondition>();
            rampSelectRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            rampSelectRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            var rules = new List<ICheck>();
            // Threshold rule: the expression is true when Td1 exceeds T1 times 1000. For T1 = 2
            // and Td1 = 2500, 2500 > 2000 holds; Td1 = 2000 does not, because the comparison is
            // strict. The rule refers to the threshold and latency settings.
            var thresholdRuleConditions = new List<SafetyFunctionCondition>();
            thresholdRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            thresholdRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            var thresholdRule = new ValidationRule(
                string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000", ParameterId2.ConfigurationParameterSfSs1Td1, ParameterId2.ConfigurationParameterSfSs1T1), PlausibilityMessageKeys.SrsSf00154, thresholdRuleConditions, thresholdReference, latencyReference);
            // Offset rule: same comparison with Td2 in place of Td1, against the same T1. Its
            // conditions name Time and TimeZeroSpeedRamp, leaving TimeZeroSpeed as the one mode it
            // does not list. It refers to the offset and latency settings.
            var offsetRuleConditions = new List<SafetyFunctionCondition>();
            offsetRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            offsetRuleConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeedRamp)));
            var offsetRule = new ValidationRule(
                string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000", ParameterId2.ConfigurationParameterSfSs1Td2, ParameterId2.ConfigurationParameterSfSs1T1), PlausibilityMessageKeys.SrsSf00155, offsetRuleConditions, offsetReference, latencyReference);

            // Reports an encoder selection of None; the condition disables the rule when monitoring
            // is Time, so it applies in the two zero-speed modes, which need an encoder.
            var encoderRule = new ValidationRule(
                string.Format("getParameterValue('{0}') == {1}", ParameterId2.ConfigurationParameterSupportedEncoder, Convert.ToInt32(Container.SupportedEncoderSelect.NoEncoder)), PlausibilityMessageKeys.SrsSf00158, new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)), new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), monitoringStateReference);
            // True only when the FieldBus function is not included and none of the four inputs
            // carries the Ss1 value, which is distinct from Ss1Ramp. If input 3 is set to Ss1, the
            // bracket and the whole expression are false. The rule has no monitoring condition and
            // references only DigitalInput1.
            var digitalInputRule = new ValidationRule(
                string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})", ParameterKind.FieldBus, ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1)), PlausibilityMessageKeys.SrsSf00159, new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.DigitalInput1));
            // True when FieldBus is not included and the SS1 ramp select equals Plc. Unlike the
            // other rules, the Time/TimeZeroSpeed list is followed by a condition on rampSelect
            // being Plc rather than by a parameter reference.
            var fieldbusRampRule = new ValidationRule(
                string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') == {2})", ParameterKind.FieldBus, ParameterId2.ConfigurationParameterSfSs1RampSelect, Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc)), PlausibilityMessageKeys.SrsSf00160, rampSelectRuleConditions, new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc)));
            // Placeholders in the expression: {3} is Plc, {9} is Ramp1 and {8} is Ss1Ramp. The
            // last clause holds when the ramp select is Plc or Ramp1, or when any input is set to
            // Ss1Ramp. Example: Ramp1Time = 3, Td1 = 3000 and select Ramp1 give 3000 >= 3000, 3 >
            // 0 and a matching select, so the expression is true. Ramp1Time = 0 makes it false
            // whatever Td1 is, and that case is left to the zero rules below.
            var firstRampTimeConditions = new List<SafetyFunctionCondition>();
            firstRampTimeConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            firstRampTimeConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            var firstRampTimeRule = new ValidationRule(
                string.Format(
                    "(getParameterValue('{0}') >= getParameterValue('{1}')*1000) && (getParameterValue('{1}') > 0) && ((getParameterValue('{2}')=={3}||getParameterValue('{2}')=={9}) || (getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8}))",
                    ParameterId2.ConfigurationParameterSfSs1Td1,
                    ParameterId2.Ramp1Time,
                    ParameterId2.ConfigurationParameterSfSs1RampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc), 
                    ParameterId2.DigitalInput1,
                    ParameterId2.DigitalInput2,
                    ParameterId2.DigitalInput3,
                    ParameterId2.DigitalInput4, 
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp),
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp1)), PlausibilityMessageKeys.SrsSf00733, firstRampTimeConditions);

            // Ramp 2 counterpart: Ramp2Time replaces Ramp1Time and slot {9} becomes Ramp2, while
            // Td1 is still the compared value. Selecting Plc or setting any input to Ss1Ramp
            // satisfies the selection clause of both ramp-time rules at once.
            var secondRampTimeConditions = new List<SafetyFunctionCondition>();
            secondRampTimeConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            secondRampTimeConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            var secondRampTimeRule = new ValidationRule(
                string.Format(
                    "(getParameterValue('{0}') >= getParameterValue('{1}')*1000) && (getParameterValue('{1}') > 0) && ((getParameterValue('{2}')=={3}||getParameterValue('{2}')=={9}) || (getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8}))",
                    ParameterId2.ConfigurationParameterSfSs1Td1,
                    ParameterId2.Ramp2Time,
                    ParameterId2.ConfigurationParameterSfSs1RampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc),
                    ParameterId2.DigitalInput1,
                    ParameterId2.DigitalInput2,
                    ParameterId2.DigitalInput3,
                    ParameterId2.DigitalInput4,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp),
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp2)), PlausibilityMessageKeys.SrsSf00734, secondRampTimeConditions);

            // True when ramp 1 has both zero deceleration and zero time while it can be in use
            // through Plc, Ramp1 or an Ss1Ramp input. The inline condition list carries the same
            // Time and TimeZeroSpeed values as the named lists.
            var firstRampZeroRule = new ValidationRule(
                string.Format(
                    "(getParameterValue('{0}') == 0) && (getParameterValue('{1}') == 0) && ((getParameterValue('{2}')=={3}||getParameterValue('{2}')=={9}) || (getParameterValue('{4}')=={8} || getParameterValue('{5}')=={8} || getParameterValue('{6}')=={8} || getParameterValue('{7}')=={8}))",
                    ParameterId2.Ramp1Deceleration,
                    ParameterId2.Ramp1Time,
                    ParameterId2.ConfigurationParameterSfSs1RampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc),
                    ParameterId2.DigitalInput1,
                    ParameterId2.DigitalInput2,
                    ParameterId2.DigitalInput3,
                    ParameterId2.DigitalInput4,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp),
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp1)), PlausibilityMessageKeys.SrsSf00156, new List<SafetyFunctionCondition>() { new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)),
                        new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)) });

            // A new list per rule keeps each rule's conditions separate even though the contents
            // match the other lists.
            var secondRampZeroConditions = new List<SafetyFunctionCondition>();
            secondRampZeroConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.Time)));
            secondRampZeroConditions.Add(new SafetyFunctionCondition(monitoringState, Convert.ToInt32(Container.MonitoringValue.TimeZeroSpeed)));
            // Ramp 2 counterpart of the rule above: Ramp2Deceleration and Ramp2Time must both be
            // zero while ramp 2 is selectable through Plc, Ramp2 or an Ss1Ramp input.
            var secondRampZeroRule = new ValidationRule(
                string.Format(
                    "(getParameterValue('{0}') == 0) && (getParameterValue('{1}') == 0) && ((getParameterValue('{2}') == {3}||getParameterValue('{2}') == {9}) || (getParameterValue('{4}') == {8} || getParameterValue('{5}') == {8} || getParameterValue('{6}') == {8} || getParameterValue('{7}') == {8}))",
                    ParameterId2.Ramp2Deceleration,
                    ParameterId2.Ramp2Time,
                    ParameterId2.ConfigurationParameterSfSs1RampSelect,
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Plc),
                    ParameterId2.DigitalInput1,
                    ParameterId2.DigitalInput2,
                    ParameterId2.DigitalInput3,
                    ParameterId2.DigitalInput4,
                    Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ss1Ramp),
                    Convert.ToInt32(Container.Ss1AndSs2RampSelectEnum.Ramp2)), PlausibilityMessageKeys.SrsSf00157, secondRampZeroConditions);

            // The order of these additions is the order in which FunctionSettings later enumerates
            // the rules: the two timing comparisons first, then the encoder, input and fieldbus
            // checks, then the four ramp checks.
            rules.Add(thresholdRule);
            rules.Add(offsetRule);
            rules.Add(encoderRule);
            rules.Add(digitalInputRule);
            rules.Add(fieldbusRampRule);
            rules.Add(firstRampTimeRule);
            rules.Add(secondRampTimeRule);
            rules.Add(firstRampZeroRule);
            rules.Add(secondRampZeroRule);
            return rules;
        }
    }
}
