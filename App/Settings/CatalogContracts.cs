// The catalog's own names for types that exist once in 010 (App.SafetyConfig, Safe.Core) and in the
// container value enums; each alias is the same type under the name 008 uses.
global using ParameterId2 = Safe.Core.SafetyParameterId;
global using ControlType = Safe.Core.SafetyParameterUiType;
global using ICondition = App.SafetyConfig.IDisableCondition;
global using IOperand = App.SafetyConfig.IRelatedParameter;
global using Encoder = App.SafetyConfig.IFunctionReference;
global using IParameterSource = App.SafetyConfig.IParameterRef;
global using ConditionTerm = App.SafetyConfig.IConditionalParameter;
global using IBinding = App.SafetyConfig.IDependentParameter;
global using ICheck = App.SafetyConfig.IPlausibilityRule;
global using ChoiceOptionBase = App.SafetyConfig.IOption;
global using ISettingFormatter = App.SafetyConfig.ILocalisable;
global using OutputSignal = Safe.Core.Container.OutGroupEntryA;
global using LimitMember = Safe.Core.Container.OutGroupEntryB;
global using ActivityFlag = Safe.Core.Container.OutGroupEntryC;
global using ViolationFlag = Safe.Core.Container.OutGroupEntryD;
global using Output1GroupSelect = Safe.Core.Container.DigitalOut1GroupSelect;
global using Output2GroupSelect = Safe.Core.Container.DigitalOut2GroupSelect;
global using SafetyState = Safe.Core.Container.SsmInputSelect;
global using SignalLevel = Safe.Core.Container.InputMode;
global using SecondaryMode = Safe.Core.Container.OutputModeB;
global using DiagnosticState = Safe.Core.Container.StuckAtHighTime;

namespace App.Settings
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One parameter of a catalog page: its limits and texts, and how it reads and writes its value
    /// in a configuration.
    /// </summary>
    public interface ConfigItem : ServiceHandlers.IFunctionParameter
    {
        double? Minimum { get; }
        double? Maximum { get; }
        ushort? Decimals { get; }
        double? DefaultValue { get; }
        string Unit { get; }
        object ReadValue(ActivityContext container);
        void WriteValue(ActivityContext container, object value);
        ISettingFormatter Limits { get; }
        IList<ChoiceOptionBase> Rules { get; }
    }

    /// <summary>
    /// One page (safety function) of the catalog.
    /// </summary>
    public interface CatalogEntry : ServiceHandlers.ISafetyFunction
    {
        IEnumerable<IPage> FunctionImages { get; }
        IEnumerable<ConfigItem> FunctionVariants { get; }
        IEnumerable<IBinding> FunctionDependencies { get; }
        IEnumerable<Encoder> FunctionConditions { get; }
        IEnumerable<ICheck> FunctionSettings { get; }
    }

    /// <summary>
    /// A picture of a page, shown while its conditions hold, with parameters placed on it.
    /// </summary>
    public interface IPage
    {
        string ImageFile { get; }
        IEnumerable<ConditionTerm> Conditions { get; }
        IEnumerable<IParameterLimit> ImageHotspots { get; }
    }

    /// <summary>
    /// A parameter placed on a picture; the position is a fraction of its width and height.
    /// </summary>
    public interface IParameterLimit
    {
        ConfigItem Parameter { get; }
        double PositionX { get; }
        double PositionY { get; }
    }

    public interface IDateTextEncoder
    {
        DateTime ParseDate(string text);
        string FormatDate(DateTime value);
    }

    public interface IParameterCatalog
    {
        IEnumerable<CatalogEntry> GetParameters();
    }

    /// <summary>
    /// Order of SBC against STO; the option value is the flag stored in the configuration.
    /// </summary>
    public enum SwitchState
    {
        Off = 0,
        On = 1,
    }
}
