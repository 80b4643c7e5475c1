/*
 * Describes an on/off parameter that has no range, decimals, unit, formatter or rule list, and
 * stores its default as a number because DefaultValue is double?. Values cross ReadValue and
 * WriteValue as object and are converted to and from bool around the subclass's ReadBool and
 * WriteBool.
 */
namespace App.Settings { using System;
using System.Collections.Generic;



public abstract class BoolParameter : ParameterBase
{
    private readonly double? defaultValue;

    protected BoolParameter(ParameterId2 parameterId, string languageId, string groupLangId, bool defaultValue = false, IEnumerable<ICondition> disableConditions = null)
        : base(parameterId, languageId, ControlType.Boolean, groupLangId, disableConditions)
    {
        this.defaultValue =  Convert.ToDouble(defaultValue);
    }

    /// <summary>
    /// Passing null as the language id makes the base fall back to the parameter id's text.
    /// </summary>
    protected BoolParameter(ParameterId2 parameterId, string groupLangId, bool defaultValue = false, IEnumerable<ICondition> disableConditions = null)
        : this(parameterId, null, groupLangId, defaultValue, disableConditions)
    {
    }

    public override double? Minimum
    {
        get { return null; }
    }

    public override double? Maximum
    {
        get { return null; }
    }

    public override ushort? Decimals
    {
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
        return ReadBool(container);
    }

    protected abstract void WriteBool(ActivityContext context, bool value);
    protected abstract bool ReadBool(ActivityContext context);
    public override void WriteValue(ActivityContext container, object value)
    {
        // Convert.ToBoolean accepts a bool, any number (nonzero is true, so 2.0 gives true) or the
        // text true/false in any case; null gives false and other text throws.
        WriteBool(container, Convert.ToBoolean(value));
    }

    public override ISettingFormatter Limits
    {
        get { return null; }
    }

    public override IList<ChoiceOptionBase> Rules
    {
        get { return null; }
    }
}
}
