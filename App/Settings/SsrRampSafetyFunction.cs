/*
 * Sets up the SSR safety function. The constructor creates one ramp selector and five numeric
 * settings. From those same instances it builds the variant list, three image entries that depend
 * on the selector, two operand dependencies, a one-element encoder list and twelve validation
 * rules. CreatePlausibilityChecks needs the settings to exist already, so the constructor calls it
 * last. The five overridden properties only hand back what the constructor stored in readonly
 * fields.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    /// <summary>
    /// Passes the base class a fixed icon name, the ParameterKind.Ssr identifier and two false
    /// flags. Overrides the five collection properties with values fixed at construction.
    /// </summary>
    public class SsrRampSafetyFunction
        : SafetyFunctionDefinition
    {
        /// <summary>
        /// Holds the three ConditionalImage entries. A List&lt;ConditionalImage&gt; can be assigned
        /// here because IEnumerable&lt;T&gt; is covariant, so ConditionalImage must be a reference
        /// type that converts to IPage.
        /// </summary>
        private readonly IEnumerable<IPage> functionImages;
        /// <summary>
        /// Holds the acknowledge-mode parameter, then the selector, then the five settings, in the
        /// order the constructor lists them.
        /// </summary>
        private readonly IEnumerable<ConfigItem> functionVariants;
        /// <summary>
        /// Holds the two DependentParameterCondition entries, one for each ramp value, exposed
        /// through the IBinding element type.
        /// </summary>
        private readonly IEnumerable<IBinding> functionDependencies;
        /// <summary>
        /// Holds only the Encoder given to the constructor, wrapped in a one-element list. A null
        /// encoder still yields a list with one null element.
        /// </summary>
        private readonly IEnumerable<Encoder> functionConditions;
        /// <summary>
        /// Holds the validation rules built by CreatePlausibilityChecks, not the setting objects
        /// themselves.
        /// </summary>
        private readonly IEnumerable<ICheck> functionSettings;

        /// <summary>
        /// rampOneOperands and rampTwoOperands are handed unchanged to the dependency entries for
        /// Ramp1 and Ramp2. None of the three arguments is checked for null here.
        /// </summary>
        public SsrRampSafetyFunction(
            IList<IOperand> rampOneOperands,
            IList<IOperand> rampTwoOperands,
            Encoder encoder)
                : base("SSR-icon.svg", false,
                    ParameterKind.Ssr,
                    false)
        {
            // The single selector instance that every condition, image, dependency and rule below
            // is built on. Selector values are turned into plain integers with Convert.ToInt32
            // before being passed to conditions.
            var rampSelector =
                new RampSelector();
            // Only the gain setting receives a condition list at construction, pairing the
            // selector with the integer value of None. The other four settings are created without
            // one.
            var gainConditions =
                new List<ICondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None))
                };
            // Each setting is created once, and the same variable is reused in the variant list,
            // the three position lists and the rule references. Replacing one of these constructor
            // calls therefore changes what all of them point at.
            var timeSetting =
                new TimeSetting();
            var gainSetting =
                new GainSetting(gainConditions);
            var levelSetting =
                new LevelSetting();
            var intervalSetting =
                new IntervalSetting();
            var periodSetting =
                new PeriodSetting();
            // A list keeps insertion order, so the variants come out as acknowledge mode,
            // selector, time, gain, level, interval, period. The acknowledge parameter is
            // identified by casting 33 to ParameterId2 and is grouped under SsrGroup.
            var variants =
                new List<ConfigItem>
                {
                    new AcknowledgeModeParameter(
                        (ParameterId2)33,
                        SafetyGroupNames.SsrGroup,
                        "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"),
                    rampSelector,
                    timeSetting,
                    gainSetting,
                    levelSetting,
                    intervalSetting,
                    periodSetting
                };
            // The pairs for the None case cover four settings; gain has no entry here, unlike the
            // two ramp lists below.
            var noRampPositions =
                new List<ParameterPosition>
                {
                    new ParameterPosition(
                        timeSetting, 0.53, 0.96),
                    new ParameterPosition(levelSetting, 0.55, 0.8),
                    new ParameterPosition(
                        periodSetting, 0.12, 0.59),
                    new ParameterPosition(intervalSetting, 0.12, 0.31)
                };
            // The Ramp1 list covers all five settings. Its pairs differ from the None list for
            // time (0.47 instead of 0.53), level (0.53 instead of 0.55) and interval (0.38 instead
            // of 0.31). Period keeps 0.12, 0.59.
            var rampOnePositions =
                new List<ParameterPosition>
                {
                    new ParameterPosition(
                        timeSetting,
                        0.47, 0.96),
                    new ParameterPosition(
                        gainSetting,
                        0.34, 0.8),
                    new ParameterPosition(
                        levelSetting, 0.53, 0.8),
                    new ParameterPosition(
                        periodSetting,
                        0.12, 0.59),
                    new ParameterPosition(
                        intervalSetting, 0.12, 0.38)
                };
            // Holds the same five settings and the same value pairs as rampOnePositions, but in a
            // separate list of separate ParameterPosition objects. Editing one ramp's pairs leaves
            // the other unchanged.
            var rampTwoPositions =
                new List<ParameterPosition>
                {
                    new ParameterPosition(
                        timeSetting,
                        0.47, 0.96),
                    new ParameterPosition(
                        gainSetting,
                        0.34, 0.8),
                    new ParameterPosition(
                        levelSetting, 0.53, 0.8),
                    new ParameterPosition(
                        periodSetting,
                        0.12, 0.59),
                    new ParameterPosition(
                        intervalSetting,
                        0.12, 0.38)
                };
            // Three entries, one for each selector value None, Ramp1 and Ramp2. Each pairs an
            // image file name with a single-term condition on rampSelector and the position list
            // for that case.
            var images =
                new List<ConditionalImage>();
            images.Add(
                new ConditionalImage(
                    "SSR_1.svg",
                    new List<ConditionTerm>
                    {
                        new ParameterCondition(
                            rampSelector,
                            Convert.ToInt32(
                                Safe.Core.Container.SsrAndSlsRampSelectValue.None))
                    },
                    noRampPositions));
            // Ramp1 and Ramp2 share the image file SSR_2.svg. They differ only in the condition
            // value and in which position list they carry, and those two lists hold equal values.
            images.Add(
                new ConditionalImage(
                    "SSR_2.svg",
                    new List<ConditionTerm>
                    {
                        new ParameterCondition(
                            rampSelector,
                            Convert.ToInt32(
                                Safe.Core.Container.SsrAndSlsRampSelectValue.Ramp1))
                    },
                    rampOnePositions));
            images.Add(
                new ConditionalImage(
                    "SSR_2.svg",
                    new List<ConditionTerm>
                    {
                        new ParameterCondition(
                            rampSelector,
                            Convert.ToInt32(
                                Safe.Core.Container.SsrAndSlsRampSelectValue.Ramp2))
                    },
                    rampTwoPositions));
            // Links rampOneOperands to the Ramp1 selector value and rampTwoOperands to Ramp2;
            // there is no dependency entry for None.
            var dependencies =
                new List<DependentParameterCondition>
                {
                    new DependentParameterCondition(
                        rampOneOperands,
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue.Ramp1)),
                    new DependentParameterCondition(
                        rampTwoOperands,
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue.Ramp2))
                };
            functionDependencies =
                dependencies;
            functionImages =
                images;
            functionVariants =
                variants;
            functionConditions =
                new List<Encoder>
                {
                    encoder
                };
            // Called after every setting exists, and given the same instances that
            // functionVariants holds, so each rule refers to the settings exposed by this object.
            functionSettings =
                CreatePlausibilityChecks(
                    rampSelector, gainSetting, levelSetting, intervalSetting, periodSetting, timeSetting);
        }

        /// <summary>
        /// The backing fields are readonly, so each of the five properties returns the object
        /// assigned in the constructor on every access.
        /// </summary>
        public override
            IEnumerable<IPage>
            FunctionImages
        {
            get
            {
                return functionImages;
            }
        }

        public override
            IEnumerable<ConfigItem> FunctionVariants
        {
            get
            {
                return functionVariants;
            }
        }

        public override
            IEnumerable<IBinding> FunctionDependencies
        {
            get
            {
                return functionDependencies;
            }
        }

        public override
            IEnumerable<Encoder> FunctionConditions
        {
            get
            {
                return functionConditions;
            }
        }

        public override
            IEnumerable<ICheck> FunctionSettings
        {
            get
            {
                return functionSettings;
            }
        }

        /// <summary>
        /// Builds twelve ValidationRule objects and returns them in a List. Each rule takes an
        /// expression string built with string.Format, a PlausibilityMessageKeys entry, optionally
        /// a list of selector conditions, and an IOperand array. Rules built with three arguments
        /// carry no condition list, and rules given an empty IOperand array reference no setting.
        /// </summary>
        private IEnumerable<ICheck>
            CreatePlausibilityChecks(
                RampSelector rampSelector,
                GainSetting gainSetting,
                LevelSetting levelSetting,
                IntervalSetting intervalSetting,
                PeriodSetting periodSetting,
                TimeSetting timeSetting)
        {
            List<ICheck> checks =
                new List<ICheck>();
            // One SafetyParameterReference is made per selector or setting, and these references
            // are shared across rules. gainReference appears in five rules, rampSelectorReference
            // in five, timeReference in three, and levelReference, intervalReference and
            // periodReference in one each.
            var gainReference =
                new SafetyParameterReference(
                    gainSetting);
            var levelReference =
                new SafetyParameterReference(
                    levelSetting);
            var rampSelectorReference =
                new SafetyParameterReference(
                    rampSelector);
            var intervalReference =
                new SafetyParameterReference(
                    intervalSetting);
            var periodReference =
                new SafetyParameterReference(
                    periodSetting);
            var timeReference =
                new SafetyParameterReference(
                    timeSetting);
            // Every rule gets its own new condition list even where the contents repeat, so no two
            // rules share a list instance.
            List<SafetyFunctionCondition> lightBarrierConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None))
                };
            // string.Format inserts each ParameterId2 value's string form into the quoted
            // getParameterValue calls. The expression is true when the first parameter exceeds a
            // thousand times the second. For example, with the second at 3 the first must be above
            // 3000, and exactly 3000 gives false.
            var lightBarrierRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') > getParameterValue('{1}')*1000",
                        ParameterId2.RampSsrLightBarrierOffPosition,
                        ParameterId2.SafeFeedbackFromSpeedMonitoringUnit),
                      PlausibilityMessageKeys.SrsSf00403,
                      lightBarrierConditions,
                      new IOperand[] { gainReference, timeReference });

            // Same comparison shape as lightBarrierRule but for the light-curtain parameter. It
            // has no condition list and takes the time and level references as operands.
            var lightCurtainRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') > getParameterValue('{1}')*1000",
                        ParameterId2.RampSlsLightCurtainOffPosition,
                        ParameterId2.SafeFeedbackFromSpeedMonitoringUnit),
                    PlausibilityMessageKeys.SrsSf00404,
                    new IOperand[] { timeReference, levelReference });
            // Pairs the selector with None and with Ramp2. rampTwoUpriseRule and
            // rampPositionOneRule use the same pair, while their counterparts use None and Ramp1.
            List<SafetyFunctionCondition> rampsNotSelectedConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp2))
                };
            // True only when all four Ramp1-named parameters are zero; a single nonzero value
            // makes the whole conjunction false. The empty operand array attaches no setting
            // reference.
            var rampsNotSelectedRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0 && getParameterValue('{2}') == 0 && getParameterValue('{3}') == 0",
                        ParameterId2.RampPosition1,
                        ParameterId2.RampPosition2,
                        ParameterId2.Ramp1UpriseTime2,
                        ParameterId2.Ramp1DownTime2),
                    PlausibilityMessageKeys.SrsSf00405,
                    rampsNotSelectedConditions,
                    new IOperand[0]);
            // Mirrors the previous conditions with Ramp1 in place of Ramp2.
            List<SafetyFunctionCondition> safePositionsNotSelectedConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp1))
                };
            // True only when the four position and timing parameters are all zero, the same shape
            // as rampsNotSelectedRule.
            var safePositionsNotSelectedRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0 && getParameterValue('{2}') == 0 && getParameterValue('{3}') == 0",
                            ParameterId2.RampPositionSafePosition,
                            ParameterId2.RampPositionZeroPosition,
                            ParameterId2.RampSafePositionUpriseTime,
                            ParameterId2.RampSafePositionDownTime),
                    PlausibilityMessageKeys.SrsSf00406,
                    safePositionsNotSelectedConditions,
                    new IOperand[0]);
            // True when the speed-monitoring feedback parameter equals 0. It is conditioned on the
            // selector being None and references the time setting and the selector.
            var notConfiguredRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') == 0", ParameterId2.SafeFeedbackFromSpeedMonitoringUnit),
                    PlausibilityMessageKeys.SrsSf00407,
                    new List<SafetyFunctionCondition>
                    {
                        new SafetyFunctionCondition(
                            rampSelector,
                            Convert.ToInt32(
                                Safe.Core.Container.SsrAndSlsRampSelectValue
                                    .None))
                    },
                    new IOperand[] { timeReference, rampSelectorReference });
            // True when the first monitoring speed is not above the second. With 100 and 120 it is
            // true, with 130 and 120 it is false, and equal values count as true.
            var monitoringSpeedRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') <= getParameterValue('{1}')",
                        ParameterId2.MonitoringSpeed1,
                        ParameterId2.MonitoringSpeed2),
                    PlausibilityMessageKeys.SrsSf00408,
                    new IOperand[] { intervalReference, periodReference });
            // Convert.ToInt32 turns NoEncoder into its underlying integer before formatting, so
            // the expression compares the parameter against a number rather than a name.
            var encoderRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') == {1}",
                        ParameterId2.ConfigurationParameterSupportedEncoder,
                        Convert.ToInt32(
                            Safe.Core.Container.SupportedEncoderSelect.NoEncoder)),
                    PlausibilityMessageKeys.ReqEncoder,
                    new IOperand[0]);
            // Format index 5 is substituted four times, once per digital input, as the integer of
            // DigitalInputValue.Ssr. The expression is true only when isFunctionIncluded for
            // ParameterKind.Ssr is false and none of the four inputs holds that value; any one
            // matching input makes it false.
            var digitalInputRule =
                new ValidationRule(
                    string.Format(
                        "!isFunctionIncluded ('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})",
                        ParameterKind.Ssr,
                        ParameterId2.DigitalInput1,
                        ParameterId2.DigitalInput2,
                        ParameterId2.DigitalInput3,
                        ParameterId2.DigitalInput4,
                        Convert.ToInt32(
                            Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ssr)),
                    PlausibilityMessageKeys.SrsSf00410,
                    new IOperand[0]);
            List<SafetyFunctionCondition> rampTwoUpriseConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp2))
                };
            // True when the light-barrier parameter is at least a thousand times Ramp1UpriseTime2
            // and that time is above zero. With the time at 2, a first value of 2000 gives true
            // and 1999 gives false. With the time at 0, the second clause makes it false whatever
            // the first value.
            var rampTwoUpriseRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
                        ParameterId2.RampSsrLightBarrierOffPosition,
                        ParameterId2.Ramp1UpriseTime2),
                      PlausibilityMessageKeys.SrsSf00737,
                      rampTwoUpriseConditions,
                      new IOperand[] { gainReference, rampSelectorReference });
            List<SafetyFunctionCondition> safePositionUpriseConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp1))
                };
            // Same expression as rampTwoUpriseRule, applied to RampSafePositionUpriseTime under
            // None and Ramp1. It shares message key SrsSf00737 with rampTwoUpriseRule.
            var safePositionUpriseRule =
                new ValidationRule(
                    string.Format(
                         "getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
                         ParameterId2.RampSsrLightBarrierOffPosition,
                         ParameterId2.RampSafePositionUpriseTime),
                      PlausibilityMessageKeys.SrsSf00737,
                       safePositionUpriseConditions,
                       new IOperand[] { gainReference, rampSelectorReference });
            List<SafetyFunctionCondition> rampPositionOneConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp2))
                };
            // Same at-least-a-thousand-times shape, applied to RampPosition1 under None and Ramp2,
            // with message key SrsSf00739.
            var rampPositionOneRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
                        ParameterId2.RampSsrLightBarrierOffPosition,
                        ParameterId2.RampPosition1),
                      PlausibilityMessageKeys.SrsSf00739,
                      rampPositionOneConditions,
                      new IOperand[] { gainReference, rampSelectorReference });
            List<SafetyFunctionCondition> safePositionConditions =
                new List<SafetyFunctionCondition>
                {
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .None)),
                    new SafetyFunctionCondition(
                        rampSelector,
                        Convert.ToInt32(
                            Safe.Core.Container.SsrAndSlsRampSelectValue
                                .Ramp1))
                };
            // Counterpart of rampPositionOneRule for RampPositionSafePosition under None and
            // Ramp1, reusing key SrsSf00739.
            var safePositionRule =
                new ValidationRule(
                    string.Format(
                        "getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
                        ParameterId2.RampSsrLightBarrierOffPosition,
                        ParameterId2.RampPositionSafePosition),
                      PlausibilityMessageKeys.SrsSf00739,
                        safePositionConditions,
                        new IOperand[] { gainReference, rampSelectorReference });

            // The order of these Add calls is the order in which callers enumerating
            // FunctionSettings receive the twelve rules.
            checks.Add(lightBarrierRule);
            checks.Add(lightCurtainRule);
            checks.Add(rampsNotSelectedRule);
            checks.Add(safePositionsNotSelectedRule);
            checks.Add(notConfiguredRule);
            checks.Add(monitoringSpeedRule);
            checks.Add(encoderRule);
            checks.Add(digitalInputRule);
            checks.Add(rampTwoUpriseRule);
            checks.Add(safePositionUpriseRule);
            checks.Add(rampPositionOneRule);
            checks.Add(safePositionRule);
            return checks;
        }
    }
}
