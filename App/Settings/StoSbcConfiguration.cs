/*
 * Defines the STO-SBC safety function: the constructor builds its configuration parameters, the
 * conditional images that show them and two plausibility rules, and the overriding properties
 * expose the results. A single SBC-enabled parameter instance is used in the parameter conditions,
 * the image conditions and the parameter list, so all of them refer to the same value.
 * Dependencies and conditions are not provided and return null.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;


namespace App.Settings {
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class StoSbcConfiguration : SafetyFunctionDefinition {
        private readonly IEnumerable<IPage> _InputOutputDefinition;
        private readonly IEnumerable<ConfigItem> _FunctionDefinition;
        private readonly IEnumerable<ICheck> _AssetParameterDefinitions;

        public StoSbcConfiguration() : base("STO-SBC-icon.svg", false, ParameterKind.Sto, false) {

            var paramDefinitions = new List<ConfigItem>();
            var safeStateParameter = new SbcEnabledParameter(null);

            var output = new List<ICondition>();
            // A disable condition: these parameters are disabled while SBC is off (false converts
            // to 0), so they apply only while SBC is on.
            output.Add(new SafetyFunctionCondition(safeStateParameter, Convert.ToInt32(false)));
            // Copied so that the encoder condition added next goes only to the encoder-dependent
            // parameter, while the timeout and acknowledge-mode parameters keep just the SBC
            // condition from output.
            var tmpFunctionDefinition = new List<ICondition>(output);

            // The encoder-dependent parameter therefore carries two conditions: the SBC one and a
            // comparison of the general supported-encoder parameter with Encoder1.
            tmpFunctionDefinition.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.ConfigurationParameterSupportedEncoder), Convert.ToInt32(SupportedEncoderSelect.Encoder1)));
            var encoderDependentMetaContext = new UInt16RangeParameter(tmpFunctionDefinition);
            var groupContext = new TimeoutSecondsParameter(output);
            var acknowledgeModeContext = new AcknowledgeModeParameter2(output);

            // The key string equals ConfigurationParameterNames.AcknowledgeModeParameter, written
            // here as a literal.
            paramDefinitions.Add(new AcknowledgeModeParameter((ParameterId2)28, SafetyGroupNames.StoGroup, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"));
            // Insertion order here is the order in which FunctionVariants yields the parameters.
            paramDefinitions.Add(safeStateParameter);
            paramDefinitions.Add(groupContext);
            paramDefinitions.Add(acknowledgeModeContext);
            paramDefinitions.Add(encoderDependentMetaContext);

            var positions = new List<IParameterLimit>();
            // Both SBC-on images share this one positions list, so the timeout and
            // acknowledge-mode parameters sit at the same places in each.
            positions.Add(new ParameterPosition(groupContext, 0.45, 0.9));
            positions.Add(new ParameterPosition(acknowledgeModeContext, 0.355, 0.47));

            // Images are chosen by parameter state: SBC on with acknowledge On gives image 3, SBC
            // on with acknowledge Off gives image 2, and SBC off gives image 1.
            var tmpI_O = new List<ConditionalImage>();

            var stoTest = new List<ConditionTerm>();
            stoTest.Add(new ParameterCondition(safeStateParameter, Convert.ToInt32(true)));
            stoTest.Add(new ParameterCondition(acknowledgeModeContext, Convert.ToInt32(SwitchState.On)));
            tmpI_O.Add(new ConditionalImage("STO_SBC_3.svg", stoTest, positions));

            var stoTest2 = new List<ConditionTerm>();
            stoTest2.Add(new ParameterCondition(safeStateParameter, Convert.ToInt32(true)));
            stoTest2.Add(new ParameterCondition(acknowledgeModeContext, Convert.ToInt32(SwitchState.Off)));
            tmpI_O.Add(new ConditionalImage("STO_SBC_2.svg", stoTest2, positions));

            var stoTest3 = new List<ConditionTerm>();
            stoTest3.Add(new ParameterCondition(safeStateParameter, Convert.ToInt32(false)));
            // No positions while SBC is off, matching the conditions that disable the positioned
            // parameters then; the cast selects the constructor overload that takes a positions
            // list.
            tmpI_O.Add(new ConditionalImage("STO_SBC_1.svg", stoTest3, (IEnumerable<IParameterLimit>)null));

            _InputOutputDefinition = tmpI_O;
            _FunctionDefinition = paramDefinitions;
            // Checks are built from the same parameter instances created above.
            _AssetParameterDefinitions = CreatePlausibilityChecks(acknowledgeModeContext, encoderDependentMetaContext);
        }

        public override IEnumerable<IPage> FunctionImages {
            get { return _InputOutputDefinition; }
        }
        public override IEnumerable<ConfigItem> FunctionVariants {
            get { return _FunctionDefinition; }
        }
        /// <summary>
        /// Returns null rather than an empty sequence, as FunctionConditions below does, so callers
        /// must check for null.
        /// </summary>
        public override IEnumerable<IBinding> FunctionDependencies
        {
            get { return null; }
        }
        public override IEnumerable<Encoder> FunctionConditions
        {
            get { return null; }
        }
        public override IEnumerable<ICheck> FunctionSettings {
            get { return _AssetParameterDefinitions; }
        }

        /// <summary>
        /// Builds two rules whose expressions are script text formatted with parameter ids, such as
        /// getParameterValue('Ss1RampDuration') &gt; getParameterValue('Ss1Delay').
        /// </summary>
        private IList<ICheck> CreatePlausibilityChecks(AcknowledgeModeParameter2 acknowledgeModeContext, UInt16RangeParameter encoderDependentMetaContext) {
            var visibilityParameterList = new List<ICheck>();
            var encoderReference = new SafetyParameterReference(encoderDependentMetaContext);
            var delayReference = new SafetyParameterReference(ParameterKind.General_Parameters, ParameterId2.Ss1Delay);
            var acknowledgeModeReference = new SafetyParameterReference(acknowledgeModeContext);

            // The expression is true when the ramp exceeds the delay, for example ramp 5 and delay
            // 3; its condition ties the rule to acknowledge mode Off.
            var rampExceedsDelay = new ValidationRule(
                string.Format("getParameterValue('{0}') > getParameterValue('{1}')", ParameterId2.Ss1RampDuration, ParameterId2.Ss1Delay),
                PlausibilityMessageKeys.SrsSf00295,
                new ICondition[] { new SafetyFunctionCondition(acknowledgeModeContext, Convert.ToInt32(SwitchState.Off)) },
                new IOperand[] { encoderReference, delayReference, acknowledgeModeReference });

            // The expression is true when the ramp is positive but shorter than the delay: ramp 2
            // with delay 3 gives true, while ramp 0 is excluded by the > 0 term. Unlike the rule
            // above, this one has no condition list.
            var rampBelowDelay = new ValidationRule(
                string.Format("getParameterValue('{0}') <  getParameterValue('{1}') && getParameterValue('{0}') > 0", ParameterId2.Ss1RampDuration, ParameterId2.Ss1Delay),
                PlausibilityMessageKeys.SrsSf00294,
                new IOperand[] { encoderReference, delayReference });

            visibilityParameterList.Add(rampExceedsDelay);
            visibilityParameterList.Add(rampBelowDelay);
            return visibilityParameterList;
        }
    }
}
