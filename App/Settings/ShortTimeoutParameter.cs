/*
 * Defines settings that each tie one ActivityContext field to a typed parameter with a fixed id,
 * numeric bounds, group and unit, passed to DoubleParameter or IntegerParameterBase. The time
 * parameters take seconds and store whole milliseconds as UInt32, then divide by 1000 on read. The
 * speed parameters store the number unscaled. The two choice parameters build a fixed option list
 * in their constructors and map the chosen integer to a boolean or to an encoder enum value.
 */
using System;
namespace App.Settings
{
  internal class ShortTimeoutParameter : DoubleParameter
  {
    public ShortTimeoutParameter(System.Collections.Generic.IEnumerable<ICondition> conditions = null)
      : base((ParameterId2)47, 0, 3000, 0, SafetyGroupNames.Ramp2, new LocalisedName(UnitNames.UnitSecond), conditions)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      // Seconds become milliseconds, and Convert.ToUInt32 rounds to the nearest integer, so 2.0004
      // s is stored as 2000 and reads back as 2.0. A negative product below -0.5 throws
      // OverflowException.
      container.Group70_FS045_Alarm_D_Max_Low_Part = System.Convert.ToUInt32(value * 1000);
    }
    protected override double ReadDouble(ActivityContext container) {
      // Dividing by 1000d keeps the fraction: 1500 reads back as 1.5 s, where integer division
      // would give 1.
      return container.Group70_FS045_Alarm_D_Max_Low_Part / 1000d;
    }
  }

  public class MediumTimeoutParameter : DoubleParameter
  {
    public MediumTimeoutParameter(System.Collections.Generic.IEnumerable<ICondition> conditions = null)
      : base((ParameterId2)50, 0, 3000, 0.1, SafetyGroupNames.Ramp2, new LocalisedName(UnitNames.UnitSecond), conditions)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      // Same seconds-to-milliseconds scaling as ShortTimeoutParameter, on a different field; this
      // type passes 0.1 to the base where the others pass 0.
      container.Group70_FS050_Alarm_V_Max_Low_Part = System.Convert.ToUInt32(value * 1000);
    }
    protected override double ReadDouble(ActivityContext container) {
      return container.Group70_FS050_Alarm_V_Max_Low_Part / 1000d;
    }
  }

  public class LongTimeoutParameter : DoubleParameter
  {
    public LongTimeoutParameter(System.Collections.Generic.IEnumerable<ICondition> conditions = null)
      : base((ParameterId2)49, 0, 3000, 0, SafetyGroupNames.Ramp2, new LocalisedName(UnitNames.UnitSecond), conditions)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      container.Group70_FS049_Alarm_F_Max_Low_Part = System.Convert.ToUInt32(value * 1000);
    }
    protected override double ReadDouble(ActivityContext container) {
      return container.Group70_FS049_Alarm_F_Max_Low_Part / 1000d;
    }
  }

  public class RawValueParameter : DoubleParameter
  {
    public RawValueParameter()
      : base((ParameterId2)46, 0, 65535, 1500, SafetyGroupNames.Ramp2, new LocalisedName(UnitNames.UnitRpm), null)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      // No scaling here: the number is stored as given, with any fraction rounded, so 1500.6
      // becomes 1501.
      container.Group71_FS046_Alarm_Tmax = System.Convert.ToUInt32(value);
    }
    protected override double ReadDouble(ActivityContext container) {
      return container.Group71_FS046_Alarm_Tmax;
    }
  }

  public class BooleanChoiceParameter : IntegerParameterBase
  {
    private readonly ChoiceOptionBase value0;
    readonly System.Collections.Generic.IList<ChoiceOptionBase> staticChoices;
    public BooleanChoiceParameter()
      : base((ParameterId2)40, SafetyGroupNames.Common, null)
    {
      var choices = new System.Collections.Generic.List<ChoiceOptionBase>();
      // Convert.ToInt32 turns true into 1 and false into 0, so the enabled option carries 1 and
      // the disabled option carries 0.
      choices.Add(new ChoiceOption(SafetyOptionValues.GlobalEnabled, System.Convert.ToInt32(true), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.GlobalDisabled, System.Convert.ToInt32(false), null));
      // SelectedOption returns this first entry, the enabled option, whatever OnOff_Activation
      // holds in a context.
      value0 = choices[0];
      staticChoices = choices;
    }
    protected override ChoiceOptionBase SelectedOption
    {
      get
      {
        return value0;
      }
    }
    protected override void SetIntValue(ActivityContext container, int choice)
    {
      // Convert.ToBoolean treats every nonzero choice as true, so any value other than 0 switches
      // activation on, and GetIntValue then reports 1.
      container.OnOff_Activation = System.Convert.ToBoolean(choice);
    }
    protected override int GetIntValue(ActivityContext container) {
      return System.Convert.ToInt32(container.OnOff_Activation);
    }
    protected override System.Collections.Generic.IList<ChoiceOptionBase> OptionList
    {
      get
      {
        return staticChoices;
      }
    }
  }

  internal class RampTimeoutParameter : DoubleParameter
  {
    public RampTimeoutParameter(System.Collections.Generic.IEnumerable<ICondition> conditions = null)
      : base((ParameterId2)43, 0, 3000, 0, SafetyGroupNames.Ramp1, new LocalisedName(UnitNames.UnitSecond), conditions)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      // Same millisecond storage as the other timeouts, but this one is placed in the Ramp1 group.
      container.Group70_FS043_Alarm_F_Max_Low_Part = System.Convert.ToUInt32(value * 1000);
    }
    protected override double ReadDouble(ActivityContext container) {
      return container.Group70_FS043_Alarm_F_Max_Low_Part / 1000d;
    }
  }

  public class EncoderSelectParameter : IntegerParameterBase
  {
    private readonly ChoiceOptionBase value0;
    readonly System.Collections.Generic.IList<ChoiceOptionBase> staticChoices;
    public EncoderSelectParameter()
      : base((ParameterId2)25, SafetyGroupNames.Encoder, null)
    {
      var choices = new System.Collections.Generic.List<ChoiceOptionBase>();
      // Each option's integer is the underlying value of a SupportedEncoderSelect member, so
      // GetIntValue and SetIntValue exchange the same numbers that these options carry.
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderNoEncoder, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)0), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderSincos, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)1), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderProximitySwitch2, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)48), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalHtlProximitySwitch1, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)18), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalTtlProximitySwitch1, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)20), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderEstimatedSpeedProximitySwitch1, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)80), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalHtlEstimatedSpeed, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)66), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalTtlEstimatedSpeed, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)68), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderSincosProximitySwitch1, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)17), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderSincosTermination, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)129), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderSincosProximitySwitch1Termination, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)145), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalTtlEstimatedSpeedTermination, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)196), null));
      choices.Add(new ChoiceOption(SafetyOptionValues.SupportedEncoderIncrementalTtlProximitySwitch1Termination, System.Convert.ToInt32((Safe.Core.Container.SupportedEncoderSelect)148), null));
      // SelectedOption returns this first entry, the no-encoder option, whatever encoder type a
      // context holds.
      value0 = choices[0];
      staticChoices = choices;
    }
    protected override ChoiceOptionBase SelectedOption
    {
      get
      {
        return value0;
      }
    }
    protected override void SetIntValue(ActivityContext container, int choice)
    {
      // The check runs before the assignment because casting an int to an enum type succeeds for
      // any integer, whether or not it names a defined member.
      ValidateEnumValue(choice, typeof(Safe.Core.Container.SupportedEncoderSelect));
      container.EncoderType = (Safe.Core.Container.SupportedEncoderSelect)choice;
    }
    protected override int GetIntValue(ActivityContext container) {
      return System.Convert.ToInt32(container.EncoderType);
    }
    protected override System.Collections.Generic.IList<ChoiceOptionBase> OptionList
    {
      get
      {
        return staticChoices;
      }
    }
  }

  public class ShortValueParameter : DoubleParameter
  {
    public ShortValueParameter()
      : base((ParameterId2)38, 1, 999, 1, SafetyGroupNames.Common, new LocalisedName(UnitNames.UnitRpm), null)
    {
    }
    protected override void WriteDouble(ActivityContext container, double value)
    {
      // Convert.ToUInt16 rounds any fraction and throws OverflowException for results above 65535
      // or below -0.5.
      container.Group71_FS038_Alarm_N_Max = System.Convert.ToUInt16(value);
    }
    protected override double ReadDouble(ActivityContext container) {
      return container.Group71_FS038_Alarm_N_Max;
    }
  }
}
