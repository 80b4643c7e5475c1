/*
 * Describes a numeric parameter that reports ControlType.Number and returns the minimum, maximum,
 * default and formatter given at construction, with no decimals, unit or rules. Values pass
 * through object and are converted to double before reaching the subclass's WriteDouble, while
 * ReadDouble's result is boxed on the way out.
 */
namespace App.Settings { using System;
using System.Collections.Generic;



public abstract class DoubleParameter : ParameterBase
{
    private readonly double? minimum;
    private readonly double? maximum;
    private readonly double? defaultValue;
    private readonly ISettingFormatter limits;

    protected DoubleParameter(ParameterId2 parameterId, double minimum, double maximum, double defaultValue, string groupLangId, ISettingFormatter limits, IEnumerable<ICondition> disableConditions = null)
        : this(parameterId, null, minimum, maximum, defaultValue, groupLangId, limits, disableConditions)
    {
    }

    /// <summary>
    /// The values are stored as given; nothing checks that minimum ≤ default ≤ maximum, so a caller
    /// passing 10, 5, 20 gets exactly those back.
    /// </summary>
    protected DoubleParameter(ParameterId2 parameterId, string languageId, double minimum, double maximum, double defaultValue, string groupLangId, ISettingFormatter limits, IEnumerable<ICondition> disableConditions = null)
        : base(parameterId, languageId, ControlType.Number, groupLangId, disableConditions)
    {
        this.minimum = minimum;
        this.maximum = maximum;
        this.defaultValue = defaultValue;
        // May be null; Limits returns it unchanged, and through ParameterBase it also becomes the
        // handlers' SafetyUnit.
        this.limits = limits;
    }

    public override double? Minimum
    {
        get { return minimum; }
    }

    public override double? Maximum
    {
        get { return maximum; }
    }

    public override ushort? Decimals
    {
        // With Decimals null, the handlers' MaxLength for this parameter is null too.
        get { return null; }
    }

    public override double? DefaultValue
    {
        get { return defaultValue; }
    }

    public override string Unit
    {
        get { return null; }
    }

    public override object ReadValue(ActivityContext container)
    {
        return ReadDouble(container);
    }

    protected abstract void WriteDouble(ActivityContext context, double value);
    protected abstract double ReadDouble(ActivityContext context);
    public override void WriteValue(ActivityContext container, object value)
    {
        WriteDouble(container, Convert.ToDouble(value));
    }

    public override ISettingFormatter Limits
    {
        get { return limits; }
    }

    public override IList<ChoiceOptionBase> Rules
    {
        get { return null; }
    }
}
}
