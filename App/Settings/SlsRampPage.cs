/*
 * Builds the configuration page for one safety function, identified as Sls, and hands its parts to
 * the base definition through five overridden properties. The constructor creates each setting
 * object once and reuses the same instances in four places: the variant list, the image overlay
 * positions, the dependency bindings and the validation rules. Sharing instances this way lets a
 * ramp-select value chosen on the page change which image is shown, which operand groups apply and
 * which rules are active. StatementsSectionMap turns parameter ids into expression strings that
 * are evaluated elsewhere, and the constructor stores its result.
 */
namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId; using Container = Safe.Core.Container;
	using Safe.Adapter.SafetyFunction.Enums;
	using Safe.Core;
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Everything is built once in the constructor and kept in readonly fields, so the collections
	/// do not change for the life of an instance.
	/// </summary>
	public class SlsRampPage : SafetyFunctionDefinition
	{
		/// <summary>
		/// Holds the conditional images and is returned by FunctionImages.
		/// </summary>
		private readonly IEnumerable<IPage> _options;
		/// <summary>
		/// Holds the settings list in display order and is returned by FunctionVariants.
		/// </summary>
		private readonly IEnumerable<ConfigItem> _informationRows;
		/// <summary>
		/// Holds the ramp-dependent operand bindings and is returned by FunctionDependencies.
		/// </summary>
		private readonly IEnumerable<IBinding> _configLimits;
		/// <summary>
		/// Holds a one-element list wrapping the constructor's encoder and is returned by
		/// FunctionConditions.
		/// </summary>
		private readonly IEnumerable<Encoder> _crossCommunications;
		/// <summary>
		/// Holds the validation rules from StatementsSectionMap and is returned by
		/// FunctionSettings.
		/// </summary>
		private readonly IEnumerable<ICheck> _additionalStatements;

		/// <summary>
		/// The two operand lists are not inspected here; each is only bound to one ramp-select
		/// value in the dependency list.
		/// </summary>
		public SlsRampPage(IList<IOperand> ssrComponents, IList<IOperand> slsComponents, Encoder encoder)
			: base("SLS-icon.svg", false, ParameterKind.Sls, false)
		{
			#region => Settings

			// A single condition, rampSelect equal to None, is given to the pulse-count setting so
			// that setting is tied to the no-ramp case.
			var rampSelectConditions = new List<ICondition>();
			var rampSelect = new SsrAndSlsRampSelectSetting();
			rampSelectConditions.Add(new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None)));

			var timeout = new TimeoutSetting2();
			var pulseCount = new PulseCountSetting(rampSelectConditions);
			var pulseWidth = new PulseWidthSetting();
			var byteLimit = new ByteLimitSetting();
			var monitorIndex = new MonitorIndexParameter();
			var monitorCount = new MonitorCountParameter();
			var monitorLimit = new MonitorLimitParameter();

			// The same timeout, pulse and monitor instances listed here are referenced again by
			// the image positions and validation rules below, so replacing one of them requires
			// updating every use.
			var variants = new List<ConfigItem>
            {
                new AcknowledgeModeParameter(ParameterId2.ConfigurationParameterSfAcknowledgeModeSls, SafetyGroupNames.SlsGroup, "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODE"),
                rampSelect,
                timeout,
                pulseCount,
                pulseWidth,
                byteLimit,
                monitorIndex,
                monitorCount,
                monitorLimit
            };

			#endregion

			#region => Images

			// Overlay positions for the no-ramp image: three settings, with pulseCount left out.
			var singleConfigurationPositions = new List<ParameterPosition>
                {
                    new ParameterPosition(timeout, 0.51, 0.94),
                    new ParameterPosition(pulseWidth, 0.73, 0.81),
                    new ParameterPosition(monitorIndex, 0.11, 0.52)
                };

			// Overlay positions for the two-configuration image. This adds pulseCount and shifts
			// timeout's first coordinate from 0.51 to 0.53.
			var twoConfigurationsPositions = new List<ParameterPosition>
                {
                    new ParameterPosition(timeout, 0.53, 0.94),
                    new ParameterPosition(pulseCount, 0.34, 0.81),
                    new ParameterPosition(pulseWidth, 0.73, 0.81),
                    new ParameterPosition(monitorIndex, 0.11, 0.52)
                };

			// Binds ssrComponents to rampSelect value Ramp1 and slsComponents to Ramp2; value None
			// has no binding.
			var dependencies = new List<DependentParameterCondition>
            {
                new DependentParameterCondition(ssrComponents, rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp1)),
                new DependentParameterCondition(slsComponents, rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp2))
            };

			// Each image is keyed on one rampSelect value. Ramp1 and Ramp2 both show SLS_2.svg
			// with the same position list, and None shows SLS_1.svg.
			var images = new List<ConditionalImage>
            {
                new ConditionalImage("SLS_1.svg", new List<ConditionTerm>
                    {
                        new ParameterCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None))
                    }, singleConfigurationPositions),
                new ConditionalImage("SLS_2.svg", new List<ConditionTerm>
                    {
                        new ParameterCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp1))
                    }, twoConfigurationsPositions),
                new ConditionalImage("SLS_2.svg", new List<ConditionTerm>
                    {
                        new ParameterCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp2))
                    }, twoConfigurationsPositions)
            };

			#endregion

			_options = images;
			_informationRows = variants;
			_configLimits = dependencies;
			_crossCommunications = new List<Encoder> { encoder };

			// The same instances created above are passed in, so every rule references the objects
			// the page edits.
			_additionalStatements = StatementsSectionMap(
										rampSelect,
										timeout,
										pulseCount,
										pulseWidth);
		}

		/// <summary>
		/// Each of these properties returns the stored collection itself, the same object on every
		/// call.
		/// </summary>
		public override IEnumerable<IPage> FunctionImages => _options;

		public override IEnumerable<ConfigItem> FunctionVariants => _informationRows;

		public override IEnumerable<IBinding> FunctionDependencies => _configLimits;

		public override IEnumerable<Encoder> FunctionConditions => _crossCommunications;

		public override IEnumerable<ICheck> FunctionSettings => _additionalStatements;

		/// <summary>
		/// Builds eleven rules and returns them in declaration order. Each rule pairs a formatted
		/// expression with a message key, and optionally a list of rampSelect or telegram
		/// conditions. The trailing operand array names the settings the rule refers to.
		/// </summary>
		private IEnumerable<ICheck> StatementsSectionMap(
											SsrAndSlsRampSelectSetting rampSelect,
											TimeoutSetting2 timeout,
											PulseCountSetting pulseCount,
											PulseWidthSetting pulseWidth)
		{
			// The references wrap the setting instances so that rules can name them as operands.
			var timeoutReference = new SafetyParameterReference(timeout);
			var pulseCountReference = new SafetyParameterReference(pulseCount);
			var pulseWidthReference = new SafetyParameterReference(pulseWidth);
			var rampSelectReference = new SafetyParameterReference(rampSelect);

			// Compares Td1 with T1 scaled by 1000, and applies only when rampSelect is None. For
			// example, T1 = 2 and Td1 = 2500 gives 2500 > 2000, so the expression is true.
			var safetyLogicRuntimeInTogetherWithSSXCAMIs0 = new ValidationRule(
																	string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000",
																		ParameterId2.ConfigurationParameterSfSlsTd1, ParameterId2.ConfigurationParameterSfSlsT1),
																	PlausibilityMessageKeys.SrsSf00480,
																	new List<SafetyFunctionCondition>
																	{
																		new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None))
																	},
																	new IOperand[] { pulseCountReference, timeoutReference });

			// Uses the same comparison with Td2 in place of Td1. No condition list is passed, so
			// this overload is used without ramp conditions.
			var safetyLogicRuntimeInTogetherWithNCIs0 = new ValidationRule(
																string.Format("getParameterValue('{0}') > getParameterValue('{1}')*1000",
																	ParameterId2.ConfigurationParameterSfSlsTd2, ParameterId2.ConfigurationParameterSfSlsT1),
																PlausibilityMessageKeys.SrsSf00481,
																new IOperand[] { pulseWidthReference, timeoutReference });

			// The expression is true when both the SLS1 shutdown-path value and its limit are 0.
			// The conditions listed are rampSelect None and Ramp2, but not Ramp1.
			var shutdownPathForSls1NotConfigured = new ValidationRule(
															string.Format("getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0",
																ParameterId2.ShutdownPathForSLS1Value, ParameterId2.ShutdownPathForSLS1Limit),
															PlausibilityMessageKeys.SrsSf00482,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None)),
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp2))
															},
															new IOperand[] { rampSelectReference });

			// Mirrors the SLS1 rule for SLS2. The conditions listed are None and Ramp1, but not
			// Ramp2.
			var shutdownPathForSls2NotConfigured = new ValidationRule(
															string.Format("getParameterValue('{0}') == 0 && getParameterValue('{1}') == 0",
																ParameterId2.ShutdownPathForSLS2Value, ParameterId2.ShutdownPathForSLS2Limit),
															PlausibilityMessageKeys.SrsSf00483,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None)),
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp1))
															},
															new IOperand[] { rampSelectReference });

			// The expression is true when T1 is 0, under rampSelect None.
			var safetyMonitoringPeriodIs0 = new ValidationRule(
															string.Format("getParameterValue('{0}') == 0",
																ParameterId2.ConfigurationParameterSfSlsT1),
															PlausibilityMessageKeys.SrsSf00484,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None))
															},
															new IOperand[] { timeoutReference, rampSelectReference });

			// Placeholders {0}-{3} are the four digital inputs, {4} and {5} are the numeric Sls1
			// and Sls2 values, and {6} is the FieldBus function. The expression is true when
			// FieldBus is included and exactly one of Sls1 and Sls2 appears among the inputs. For
			// example, inputs (Sls1, x, x, x) with no Sls2 satisfy the second branch. The rule is
			// conditioned on the used safety telegram being Value30.
			var sMModeSLS2IsNotAllowed = new ValidationRule(
														string.Format("       isFunctionIncluded('{6}') && (((getParameterValue('{0}') != {4} && getParameterValue('{1}') != {4} && getParameterValue('{2}') != {4} && getParameterValue('{3}') != {4}) &&   (getParameterValue('{0}') == {5} || getParameterValue('{1}') == {5} || getParameterValue('{2}') == {5} || getParameterValue('{3}') == {5})) ||  ((getParameterValue('{0}') != {5} && getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5}) &&   (getParameterValue('{0}') == {4} || getParameterValue('{1}') == {4} || getParameterValue('{2}') == {4} || getParameterValue('{3}') == {4})))",
														ParameterId2.DigitalInput1, ParameterId2.DigitalInput2, ParameterId2.DigitalInput3, ParameterId2.DigitalInput4,
														Convert.ToInt32(DigitalInputValue.Sls1), Convert.ToInt32(DigitalInputValue.Sls2), ParameterKind.FieldBus),
														PlausibilityMessageKeys.SrsSf00485,
														new List<SafetyFunctionCondition>
														{
															new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.FieldBus, ParameterId2.ConfigurationParameterUsedSafetyTelegram),
																Convert.ToInt32(Container.UsedSafetyTelegramSelect.Value30))
														},
														new IOperand[0]);

			// The expression is true when the supported-encoder parameter equals the numeric
			// NoEncoder value. It has no conditions and no operands.
			var databaseValuesModeIsNotPossible = new ValidationRule(
															string.Format("getParameterValue('{0}') == {1}",
																ParameterId2.ConfigurationParameterSupportedEncoder, Convert.ToInt32(Container.SupportedEncoderSelect.NoEncoder)),
															PlausibilityMessageKeys.ReqEncoder,
															new IOperand[0]);

			// The expression is true when FieldBus is not included and none of the four digital
			// inputs is set to Sls1.
			var sMSLS1IsActive = new ValidationRule(
															string.Format("!isFunctionIncluded('{0}') && (getParameterValue('{1}') != {5} && getParameterValue('{2}') != {5} && getParameterValue('{3}') != {5} && getParameterValue('{4}') != {5})",
																ParameterKind.FieldBus,
																ParameterId2.DigitalInput1,
																ParameterId2.DigitalInput2,
																ParameterId2.DigitalInput3,
																ParameterId2.DigitalInput4,
																Convert.ToInt32(DigitalInputValue.Sls1)),
															PlausibilityMessageKeys.SrsSf00488,
															new IOperand[0]);

			// The expression is true when FieldBus is included and at least one digital input is
			// set to Sls2. The conditions listed are telegram Value31 and Value58000.
			var usedSafetyTelegramSelect = new ValidationRule(
															string.Format("isFunctionIncluded('{0}') && (getParameterValue('{1}') == {5} || getParameterValue('{2}') == {5} || getParameterValue('{3}') == {5} || getParameterValue('{4}') == {5})",
																ParameterKind.FieldBus,
																ParameterId2.DigitalInput1,
																ParameterId2.DigitalInput2,
																ParameterId2.DigitalInput3,
																ParameterId2.DigitalInput4,
																Convert.ToInt32(DigitalInputValue.Sls2)),
															PlausibilityMessageKeys.SrsSf00489,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.FieldBus, ParameterId2.ConfigurationParameterUsedSafetyTelegram),
																	Convert.ToInt32(Container.UsedSafetyTelegramSelect.Value31)),
																new SafetyFunctionCondition(new SafetyParameterReference(ParameterKind.FieldBus, ParameterId2.ConfigurationParameterUsedSafetyTelegram),
																	Convert.ToInt32(Container.UsedSafetyTelegramSelect.Value58000))
															},
															new IOperand[0]);

			// The term "> 0" makes the expression false whenever the SLS1 shutdown-path value is
			// 0. For example, a value of 3 and Td1 = 3000 gives 3000 >= 3000, which is true.
			// Unlike the rules above, ">=" here also matches equality.
			var paramReadBackBelowConfiguredParamChk = new ValidationRule(
															string.Format("getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
																ParameterId2.ConfigurationParameterSfSlsTd1, ParameterId2.ShutdownPathForSLS1Value),
															PlausibilityMessageKeys.SrsSf00741,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None)),
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp2))
															},
															new IOperand[] { pulseCountReference });

			// The same check as the previous rule, using the SLS2 shutdown-path value, under
			// rampSelect None or Ramp1.
			var paramReadBackBelowConfiguredParamChk2 = new ValidationRule(
															string.Format("getParameterValue('{0}') >=  getParameterValue('{1}')*1000 && getParameterValue('{1}') > 0",
																ParameterId2.ConfigurationParameterSfSlsTd1, ParameterId2.ShutdownPathForSLS2Value),
															PlausibilityMessageKeys.SrsSf00742,
															new List<SafetyFunctionCondition>
															{
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.None)),
																new SafetyFunctionCondition(rampSelect, Convert.ToInt32(Container.SsrAndSlsRampSelectValue.Ramp1))
															},
															new IOperand[] { pulseCountReference });

			// The returned order matches the declaration order above, and this list becomes
			// FunctionSettings.
			return new List<ICheck>
			{
				safetyLogicRuntimeInTogetherWithSSXCAMIs0,
				safetyLogicRuntimeInTogetherWithNCIs0,
				shutdownPathForSls1NotConfigured,
				shutdownPathForSls2NotConfigured,
				safetyMonitoringPeriodIs0,
				sMModeSLS2IsNotAllowed,
				databaseValuesModeIsNotPossible,
				sMSLS1IsActive,
				usedSafetyTelegramSelect,
				paramReadBackBelowConfiguredParamChk,
				paramReadBackBelowConfiguredParamChk2
			};
		}

	}
}
