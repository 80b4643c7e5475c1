/*
 * Holds a parameter's fixed description (id, language id, control type, group id and disable
 * conditions), all set once in the constructor through private setters. Subclasses supply the
 * range, default, unit, formatter, rule list and the actual read and write of the value. The same
 * object also serves as a ServiceHandlers.IFunctionParameter by forwarding each of that
 * interface's members to one of its own, so both callers see identical data.
 */
namespace App.Settings { using System;
using System.Collections.Generic;



public abstract class ParameterBase : ConfigItem, IParameterSource
{
    private ParameterId2 parameterId;
    private string languageId;
    private ControlType datatype;
    private string groupLangId;
    private IEnumerable<ICondition> disableConditions;

    protected ParameterBase(ParameterId2 parameterId, string languageId, ControlType datatype, string groupLangId, IEnumerable<ICondition> disableConditions)
    {
        ParameterId = parameterId;
        // Each constructor shown in the derived classes that takes no language id passes null
        // here, so the id's ToString text becomes the language id.
        LanguageId = languageId ?? parameterId.ToString();
        Datatype = datatype;
        GroupLangId = groupLangId;
        // Stored as given; the derived constructors default it to null, so readers must allow a
        // null sequence.
        DisableConditions = disableConditions;
    }

    public ParameterId2 ParameterId
    {
        get { return parameterId; }
        private set { parameterId = value; }
    }

    public string LanguageId
    {
        get { return languageId; }
        private set { languageId = value; }
    }

    public ControlType Datatype
    {
        get { return datatype; }
        private set { datatype = value; }
    }

    public string GroupLangId
    {
        get { return groupLangId; }
        private set { groupLangId = value; }
    }

    public IEnumerable<ICondition> DisableConditions
    {
        get { return disableConditions; }
        private set { disableConditions = value; }
    }

    public abstract double? Minimum
    {
        get;
    }

    public abstract double? Maximum
    {
        get;
    }

    public abstract ushort? Decimals
    {
        get;
    }

    public abstract double? DefaultValue
    {
        get;
    }

    public abstract string Unit
    {
        get;
    }

    public abstract object ReadValue(ActivityContext container);

    public abstract void WriteValue(ActivityContext container, object value);

    public abstract ISettingFormatter Limits
    {
        get;
    }

    public abstract IList<ChoiceOptionBase> Rules
    {
        get;
    }

    // The same parameter as the handlers read it (ServiceHandlers.IFunctionParameter). A text
    // parameter keeps its length in Decimals and its default text in Unit; every other parameter
    // keeps its unit in Limits.
    App.SafetyConfig.ILocalisable ServiceHandlers.IFunctionParameter.SafetyUnit { get { return Limits; } }
    /// <summary>
    /// The handlers' value is the default, not the current setting; the current setting only comes
    /// through ReadValue.
    /// </summary>
    double? ServiceHandlers.IFunctionParameter.DoubleValue { get { return DefaultValue; } }
    double? ServiceHandlers.IFunctionParameter.MinDoubleValue { get { return Minimum; } }
    double? ServiceHandlers.IFunctionParameter.MaxDoubleValue { get { return Maximum; } }
    string ServiceHandlers.IFunctionParameter.StringValue { get { return Unit; } }
    /// <summary>
    /// The ushort? widens to int? implicitly, and a null Decimals stays null.
    /// </summary>
    int? ServiceHandlers.IFunctionParameter.MaxLength { get { return Decimals; } }
    /// <summary>
    /// Both lists hand back the same Rules object; returning it as IEnumerable of IOption relies on
    /// covariance, so ChoiceOptionBase must be an IOption.
    /// </summary>
    IEnumerable<App.SafetyConfig.IOption> ServiceHandlers.IFunctionParameter.SafetyParameterList { get { return Rules; } }
    IEnumerable<App.SafetyConfig.IOption> ServiceHandlers.IFunctionParameter.ValueItems { get { return Rules; } }
    /// <summary>
    /// A DriveEntry is passed straight to the ActivityContext overload, so it must be usable as an
    /// ActivityContext.
    /// </summary>
    object ServiceHandlers.IFunctionParameter.ReadValue(ServiceHandlers.DriveEntry container) { return ReadValue(container); }
    void ServiceHandlers.IFunctionParameter.WriteValue(ServiceHandlers.DriveEntry container, object value) { WriteValue(container, value); }
}internal class AssemblyInfoAttribute : Attribute
{
            public AssemblyInfoAttribute(string str)
            {
                    
            }
}
}
