/*
 * Holds the definition of the Ssm safety function: the parameters it edits, the pictures that show
 * them, and the plausibility checks run over them. The constructor creates each parameter object
 * once. It passes those same instances to the parts list, the picture layouts and InitRules, so
 * all three share one set of parameters. The overriding properties return the stored collections.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class SsmSetupWizard : SafetyFunctionDefinition
    {
		readonly IEnumerable<IPage> _outputPictures;
		private readonly IEnumerable<ConfigItem> _parts;
		private readonly IEnumerable<ICheck> _rules; 

        public SsmSetupWizard() : base("SSM-icon.svg", false, ParameterKind.Ssm, false)
        {
			var ssmRight = new UInt16LimitParameter();
			var ssmDefaultOn = new UInt32CounterParameter();
			var ssmDefaultOff = new UInt32LimitParameter();

			// Parameter id 36 is cast directly from an integer; this is the only parameter here
			// given an id, a group name and a text key.
			var ParInteger_1 = new AcknowledgeModeParameter((ParameterId2)36, SafetyGroupNames.SsmGroup, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE");
			// ConfPar is built from one condition: the acknowledge mode parameter at Manual,
			// passed as its integer via Convert.ToInt32.
			var ParInteger_1Settings = new List<ICondition>();
			ParInteger_1Settings.Add(new SafetyFunctionCondition(ParInteger_1, Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.AcknowledgeModeValue.Manual)));
			var ConfPar = new SafetyStateParameter(ParInteger_1Settings);

			var parts = new List<ConfigItem>();
			parts.Add(ParInteger_1);
			parts.Add(ssmRight);
			parts.Add(ssmDefaultOn);
			parts.Add(ssmDefaultOff);
			parts.Add(ConfPar);

		    // Each ParameterPosition pairs a parameter with two numbers, all between 0 and 1 here.
		    // ssmRight is placed twice, at 0.31 and 0.65 with the same 0.81.
		    var outputPeers1 = new List<ParameterPosition>
		    {
		        new ParameterPosition(ssmDefaultOff, 0.12, 0.46),
			  new ParameterPosition(ssmRight, 0.31, 0.81),
			  new ParameterPosition(ssmRight, 0.65, 0.81)
		    };

		    // This layout adds ssmDefaultOn at 0.12, 0.37 and moves ssmDefaultOff from 0.46 to
		    // 0.61; the ssmRight entries match the first layout.
		    var outputPeers2 = new List<ParameterPosition>
		    {
		        new ParameterPosition(ssmDefaultOn, 0.12, 0.37),
		        new ParameterPosition(ssmDefaultOff, 0.12, 0.61),
		        new ParameterPosition(ssmRight, 0.31, 0.81),
		        new ParameterPosition(ssmRight, 0.65, 0.81)
		    };

			var outputPictures = new List<ConditionalImage>();
			// SSM_2.svg carries a condition of ssmDefaultOn with value 0 and uses the layout
			// without ssmDefaultOn; SSM_1.svg has no condition and is added after it.
			outputPictures.Add(new ConditionalImage("SSM_2.svg", new List<ConditionTerm> { new ParameterCondition(ssmDefaultOn, 0) }, outputPeers1));
			outputPictures.Add(new ConditionalImage("SSM_1.svg", outputPeers2));

			_outputPictures = outputPictures;
			_parts = parts;
			_rules = InitRules(ssmDefaultOn, ssmDefaultOff, ConfPar);
		}

		public override IEnumerable<IPage> FunctionImages => _outputPictures;

	    public override IEnumerable<ConfigItem> FunctionVariants => _parts;

	    /// <summary>
	    /// These two return null rather than an empty sequence, so readers of them must handle
	    /// null.
	    /// </summary>
	    public override IEnumerable<IBinding> FunctionDependencies => null;

	    public override IEnumerable<Encoder> FunctionConditions => null;

	    public override IEnumerable<ICheck> FunctionSettings => _rules;

        /// <summary>
        /// Builds seven checks in a fixed order. Each ValidationRule gets an expression text made
        /// with string.Format from ids, a message key, optionally preconditions, and operand
        /// references; new IOperand[0] means no parameter object is referenced.
        /// </summary>
        private IEnumerable<ICheck> InitRules(UInt32CounterParameter ssmDefaultOn, UInt32LimitParameter ssmDefaultOff, SafetyStateParameter ConfPar )
        {
            var defaultOnRef = new SafetyParameterReference(ssmDefaultOn);
            var defaultOffRef = new SafetyParameterReference(ssmDefaultOff);
            var confParRef = new SafetyParameterReference(ConfPar);

			var rules = new List<ICheck>();
            // The text names the max and min limit ids, while the operands given are the
            // references to ssmDefaultOn and ssmDefaultOff.
            rules.Add(new ValidationRule(string.Format("getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0", ParameterId2.ConfigurationParameterSfSsmMaxLimit, ParameterId2.ConfigurationParameterSfSsmMinLimit),
                PlausibilityMessageKeys.SrsSf00651, new IOperand[] { defaultOnRef, defaultOffRef }));

            rules.Add(new ValidationRule(string.Format("getParameterValue('{0}') <= getParameterValue('{1}')", ParameterId2.ConfigurationParameterSfSsmMaxLimit, ParameterId2.ConfigurationParameterSfSsmMinLimit),
                PlausibilityMessageKeys.SrsSf00653, new IOperand[] { defaultOnRef, defaultOffRef }));

            rules.Add(new ValidationRule(string.Format("getParameterValue('{0}') == {1}", ParameterId2.IfmType, Convert.ToInt32(SupportedEncoderSelect.NoEncoder)),
                PlausibilityMessageKeys.ReqEncoder, new IOperand[0]));

            var preconditionList = new List<SafetyFunctionCondition>();
            // Convert.ToInt32(true) is 1, so the precondition is Di5Use of Ssm equal to 1.
            preconditionList.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Ssm, ParameterId2.Di5Use), Convert.ToInt32(true)));
			// Placeholder {5}, the integer of the Ssm digital input value, is reused for all four
			// inputs. The expression is true only when Input_Output is not included and none of
			// DigitalInput1 to DigitalInput4 has that value.
			rules.Add(new ValidationRule(string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})", ParameterKind.Input_Output, ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4, Convert.ToInt32(Safe.Adapter.SafetyFunction.Enums.DigitalInputValue.Ssm)), PlausibilityMessageKeys.SrsSf00655, preconditionList, new IOperand[0]));

            // A new list is made instead of clearing the old one, so the list already given to the
            // previous rule stays unchanged.
            preconditionList = new List<SafetyFunctionCondition>();
            // Two conditions on the same telegram parameter, for Cip and for RedundantDigital,
            // plus an Input_Output existence condition with false.
            preconditionList.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.ConfigurationParameterUsedSafetyTelegram), Convert.ToInt32(UsedSafetyTelegramSelect.Cip)));
            preconditionList.Add(new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.Input_Output, ParameterId2.ConfigurationParameterUsedSafetyTelegram), Convert.ToInt32(UsedSafetyTelegramSelect.RedundantDigital)));
            preconditionList.Add(new SafetyFunctionExistsCondition(ParameterKind.Input_Output, false));

            // This list instance is shared with the next rule. Convert.ToInt32(false) writes 0
            // into the text, so Di5Use is compared with 0.
            rules.Add(new ValidationRule(string.Format("isFunctionIncluded('{0}') && getParameterValue('{1}') == {2}", ParameterKind.Input_Output, ParameterId2.Di5Use, Convert.ToInt32(false)), PlausibilityMessageKeys.SrsSf00750Part1, preconditionList, new IOperand[] { confParRef }));

            rules.Add(new ValidationRule(string.Format("isFunctionIncluded('{0}') && getParameterValue('{1}') > 0", ParameterKind.Input_Output, ParameterId2.ConfigurationParameterSfSsmMinLimit), PlausibilityMessageKeys.SrsSf00750Part2, preconditionList, new IOperand[] { defaultOffRef }));

            preconditionList = new List<SafetyFunctionCondition>();
            preconditionList.Add(new SafetyFunctionExistsCondition(ParameterKind.Input_Output, false));

            // Only the existence condition remains as precondition; the expression tests the
            // telegram parameter for RedundantDigital.
            rules.Add(new ValidationRule(string.Format("getParameterValue('{0}') == {1}", ParameterId2.ConfigurationParameterUsedSafetyTelegram, Convert.ToInt32(UsedSafetyTelegramSelect.RedundantDigital)), PlausibilityMessageKeys.SrsSf00751, preconditionList, new IOperand[0]));
            return rules;
        }
    }
}
