/*
 * Builds the general configuration items for one safety function, plus one validation rule on the
 * project name. The constructor creates every item in a fixed order and gives groups of items
 * shared condition lists. Each list ties its group to a counter item, to a raw-value item, or to
 * the encoder type chosen in the passed-in encoderSelect, which is itself added as an item. After
 * the item list is complete, the forbidden characters are turned into a regex character class and
 * wrapped in a check. The overriding properties return these stored collections, and the rest
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Safe.Core.Container;

namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
  public class GeneralParameters : SafetyFunctionDefinition
  {
    /// <summary>
    /// Assigned first in the constructor because GetValidationPatterns reads it on the
    /// constructor's last line.
    /// </summary>
    private readonly char[] m_forbiddenCharacters;
    private readonly IEnumerable<IPage> m_functionImages;
    private readonly IEnumerable<ConfigItem> m_functionVariants;
    private readonly IEnumerable<ICheck> m_functionSettings;

    public GeneralParameters(IDateTextEncoder dateTextEncoder, EncoderSelectParameter encoderSelect, char[] forbiddenCharacters)
      : base("general-parameters-icon.svg", true, ParameterKind.General_Parameters, false)
    {
      m_forbiddenCharacters = forbiddenCharacters;
      m_functionSettings = null;
      m_functionImages = null;

      // Items are appended in the order that FunctionVariants later returns them, which is not
      // always the order they are constructed in.
      var parameters = new List<ConfigItem>();

      // Kept in a variable because the validation rule built at the end of the constructor
      // references this same instance.
      var labelSetting = new LabelSetting();
      parameters.Add(labelSetting);
      parameters.Add(new NameSetting());
      parameters.Add(new CodeSetting());
      parameters.Add(new DateStampedTextSetting(dateTextEncoder));
      parameters.Add(new ShortTextSetting());
      parameters.Add(new ShortValueParameter());
      parameters.Add(new BooleanChoiceParameter());
      parameters.Add(new BooleanSetting(null));
      parameters.Add(new AcknowledgeModeParameter(ParameterId2.ConfigurationParameterSfAcknowledgeStartup, SafetyGroupNames.Common,
        "CONFIGURATIONPARAMETERSFACKNOWLEDGEMODESTARTUP"));

      parameters.Add(encoderSelect);

      // The four items after this one each get a condition on largeCounter with the value 0.
      var largeCounter = new LargeCounterSetting();
      parameters.Add(largeCounter);
      var largeCounterConditions = new List<ICondition>();
      largeCounterConditions.Add(new SafetyFunctionCondition(largeCounter, 0));
      parameters.Add(new FineDurationSetting(largeCounterConditions));
      parameters.Add(new SecondsSetting(largeCounterConditions));
      parameters.Add(new RampTimeoutParameter(largeCounterConditions));
      parameters.Add(new MillisecondsDurationSetting(largeCounterConditions));

      // Same pattern as largeCounter: the four timeout items that follow each get a condition on
      // rawValue with the value 0.
      var rawValue = new RawValueParameter();
      parameters.Add(rawValue);
      var rawValueConditions = new List<ICondition>();
      rawValueConditions.Add(new SafetyFunctionCondition(rawValue, 0));
      parameters.Add(new MediumTimeoutParameter(rawValueConditions));
      parameters.Add(new LongTimeoutParameter(rawValueConditions));
      parameters.Add(new TimeoutSetting(rawValueConditions));
      parameters.Add(new ShortTimeoutParameter(rawValueConditions));

      // Each condition compares encoderSelect with one of five encoder values. The same list is
      // passed to all three power-supply items, and powerSupply is added before channelCount even
      // though it is created after it.
      var powerSupplyConditions = new List<ICondition>();
      powerSupplyConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.ProximitySwitch1));
      powerSupplyConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.ProximitySwitch1And2));
      powerSupplyConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.NoEncoder));
      powerSupplyConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.EstimatedSpeed));
      powerSupplyConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.EstimatedSpeedAndProximitySwitch1));
      var channelCount = new ChannelCountParameter(powerSupplyConditions);
      var powerSupply = new PowerSupplyParameter(powerSupplyConditions);
      var powerSupplySelect = new PowerSupplySelectSetting(powerSupplyConditions);
      parameters.Add(powerSupply);
      parameters.Add(channelCount);
      parameters.Add(powerSupplySelect);

      // Eleven encoder values, and both byte items use this list.
      var byteConditions = new List<ICondition>();
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Htl));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Ttl));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.NoEncoder));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Resolver));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCos));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.EstimatedSpeed));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.HtlAndEstimatedSpeed));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlAndEstimatedSpeed));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlAndEstimatedSpeedWithTermination));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCosWithTermination));
      byteConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlWithTermination));
      parameters.Add(new ByteSetting(byteConditions));
      parameters.Add(new SignedByteSetting(byteConditions));

      // Fourteen encoder values, used only by secondsDuration below.
      var secondsDurationConditions = new List<ICondition>();
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Htl));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Ttl));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.NoEncoder));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.ProximitySwitch1));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.ProximitySwitch1And2));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Resolver));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCos));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCosWithTermination));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCosAndProximitySwitch1WithTermination));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCosAndProximitySwitch1));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.HtlAndProximitySwitch1));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlAndProximitySwitch1));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlWithTermination));
      secondsDurationConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlAndProximitySwitch1WithTermination));

      var noEncoderConditions = new List<ICondition>();
      noEncoderConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.NoEncoder));

      // Starts with the single NoEncoder condition and adds eight more, nine conditions in all.
      // AddRange copies the element references, so noEncoderConditions itself stays at one entry.
      var scaledConditions = new List<ICondition>();
      scaledConditions.AddRange(noEncoderConditions);
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Htl));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Ttl));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.ProximitySwitch1));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.Resolver));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCos));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.SinCosWithTermination));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.TtlWithTermination));
      scaledConditions.Add(EncoderCondition(encoderSelect, SupportedEncoderSelect.EstimatedSpeed));

      // Created in one order but added in another: secondsDuration goes into the list first, then
      // scaledUShort, interval, shortCounter and uShort.
      var scaledUShort = new ScaledUShortSetting(scaledConditions);
      var interval = new IntervalParameter(scaledConditions);
      var shortCounter = new ShortCounterSetting(noEncoderConditions);
      var uShort = new UShortSetting(noEncoderConditions);
      var secondsDuration = new SecondsDurationSetting(secondsDurationConditions);
      parameters.Add(secondsDuration);
      parameters.Add(scaledUShort);
      parameters.Add(interval);
      parameters.Add(shortCounter);
      parameters.Add(uShort);

      m_functionVariants = parameters;
      // Runs only after all items exist. It needs labelSetting and m_forbiddenCharacters, which
      // was set at the start.
      m_functionSettings = GetValidationPatterns(labelSetting);
    }

    public override IEnumerable<IPage> FunctionImages
    {
      get { return m_functionImages; }
    }

    public override IEnumerable<ConfigItem> FunctionVariants
    {
      get { return m_functionVariants; }
    }

    /// <summary>
    /// No dependencies or encoder conditions are defined here. Callers get null, not an empty
    /// sequence.
    /// </summary>
    public override IEnumerable<IBinding> FunctionDependencies
    {
      get { return null; }
    }

    public override IEnumerable<Encoder> FunctionConditions
    {
      get { return null; }
    }

    public override IEnumerable<ICheck> FunctionSettings
    {
      get { return m_functionSettings; }
    }

    /// <summary>
    /// Pairs encoderSelect with the numeric value of the enum member. Convert.ToInt32 on an enum
    /// returns its underlying integer, so each condition compares the selected encoder's integer
    /// value.
    /// </summary>
    private static ICondition EncoderCondition(EncoderSelectParameter encoderSelect, SupportedEncoderSelect encoder)
    {
      return new SafetyFunctionCondition(encoderSelect, Convert.ToInt32(encoder));
    }

    /// <summary>
    /// Writes each character as the literal text \x followed by at least two uppercase hex digits.
    /// For example, '&lt;' (60) becomes \x3C, and { '&lt;', '&gt;' } becomes \x3C\x3E. An empty
    /// array gives an empty string, and a null array throws in the foreach.
    /// </summary>
    private string GetValidatedCharsPattern(char[] chars)
    {
      var charList = new StringBuilder();
      foreach (var c in chars)
      {
        charList.AppendFormat("\\x{0:X2}", (int)c);
      }
      return charList.ToString();
    }

    /// <summary>
    /// Returns a list holding exactly one ValidationRule. Its expression text calls match on the
    /// project-name parameter value with a character class of the forbidden characters. It uses the
    /// InvalidCharProjectName message key and labelSetting as its only operand.
    /// </summary>
    private IEnumerable<ICheck> GetValidationPatterns(LabelSetting labelSetting)
    {
      var result = new List<ICheck>();
      var reference = new SafetyParameterReference(labelSetting);
      // With forbidden characters { '<', '>' }, this gives getParameterValue('<METADATAPROJECTNAME
      // value>').match(/[\x3C\x3E]/). A match means the name contains at least one forbidden
      // character.
      var constraintRegEx = string.Format("getParameterValue('{0}').match(/[{1}]/)",
        ParameterId2.METADATAPROJECTNAME, GetValidatedCharsPattern(m_forbiddenCharacters));
      var constraint = new ValidationRule(constraintRegEx, PlausibilityMessageKeys.InvalidCharProjectName,
        new IOperand[] { reference });
      result.Add(constraint);
      return result;
    }
  }
}
