/*
 * Integer-backed choice item for the encoder power supply, offering five voltages. It reads and
 * writes ActivityContext.EncPowerSupplySelect, checks incoming integers against the enum before
 * storing them, and passes its conditions through to the base.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Settings
{
  public class PowerSupplyParameter : IntegerParameterBase
  {
    private readonly ChoiceOptionBase m_selectedOption;
    private readonly IList<ChoiceOptionBase> m_optionList;

    public PowerSupplyParameter(IEnumerable<ICondition> conditions)
      : base(ParameterId2.ConfigurationParameterEncPowerSupply, SafetyGroupNames.Encoder, conditions)
    {
      // Each option pairs a label key with the enum member's integer value, listed from 0 V to 24
      // V.
      var options = new List<ChoiceOptionBase>();
      options.Add(new ChoiceOption(SafetyOptionValues.EncPowerSupply0V, Convert.ToInt32(EncPowerSupplySelect.V0), null));
      options.Add(new ChoiceOption(SafetyOptionValues.EncPowerSupply5V, Convert.ToInt32(EncPowerSupplySelect.V5), null));
      options.Add(new ChoiceOption(SafetyOptionValues.EncPowerSupply12V, Convert.ToInt32(EncPowerSupplySelect.V12), null));
      options.Add(new ChoiceOption(SafetyOptionValues.EncPowerSupply15V, Convert.ToInt32(EncPowerSupplySelect.V15), null));
      options.Add(new ChoiceOption(SafetyOptionValues.EncPowerSupply24V, Convert.ToInt32(EncPowerSupplySelect.V24), null));
      // The first option, 0 V, is the selected option.
      m_selectedOption = options[0];
      m_optionList = options;
    }

    protected override ChoiceOptionBase SelectedOption
    {
      get { return m_selectedOption; }
    }

    /// <summary>
    /// Casting an int to an enum in C# accepts undefined values, so ValidateEnumValue is called
    /// first.
    /// </summary>
    protected override void SetIntValue(ActivityContext context, int value)
    {
      ValidateEnumValue(value, typeof(EncPowerSupplySelect));
      context.EncPowerSupplySelect = (EncPowerSupplySelect)value;
    }

    /// <summary>
    /// Returns the underlying integer, the inverse of the cast in SetIntValue.
    /// </summary>
    protected override int GetIntValue(ActivityContext context)
    {
      return Convert.ToInt32(context.EncPowerSupplySelect);
    }

    protected override IList<ChoiceOptionBase> OptionList
    {
      get { return m_optionList; }
    }
  }
}
