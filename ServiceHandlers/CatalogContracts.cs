// The handlers' names for the catalog ids and references; each alias is the same type that 008 and
// 010 use, so a catalog entry passes to the handlers as it is.
global using EventId = Safe.Core.SafetyFunctionId;
global using OptionIndex = Safe.Core.SafetyParameterId;
global using ParameterDataType = Safe.Core.SafetyParameterUiType;
global using IDisableCondition = App.SafetyConfig.IDisableCondition;
global using IParameterDependency = App.SafetyConfig.IRelatedParameter;

namespace ServiceHandlers
{
    using System.Collections.Generic;
    using App.SafetyConfig;

    /// <summary>
    /// The safety-function catalog as the handlers read it.
    /// </summary>
    public interface IFunctionCatalogSource
    {
        IEnumerable<ISafetyFunction> GetFunctions();
        IEnumerable<ISafetyFunction> GetSafetyFunctions();
        IEnumerable<ISafetyFunction> GetSafetyFunctionDataList();
    }

    /// <summary>
    /// One safety function of the catalog with its parameters, dependencies, rules and images.
    /// </summary>
    public interface ISafetyFunction : IFunctionReference
    {
        string IconName { get; }
        bool Required { get; }
        bool HiddenInAddFunctions { get; }
        IEnumerable<IFunctionParameter> Parameters { get; }
        IEnumerable<IDependentParameter> AffectedFieldIds { get; }
        IEnumerable<IFunctionReference> RequiredFunctionIds { get; }
        IEnumerable<IPlausibilityRule> PlausibilityChecks { get; }
        IEnumerable<App.Settings.IPage> SafetFunctionImageInformation { get; }
    }

    /// <summary>
    /// One parameter of a safety function: its description for the page and access to its value
    /// in a configuration.
    /// </summary>
    public interface IFunctionParameter : IParameterRef
    {
        string LanguageId { get; }
        ParameterDataType Datatype { get; }
        string GroupLangId { get; }
        IEnumerable<IDisableCondition> DisableConditions { get; }
        ILocalisable SafetyUnit { get; }
        double? DoubleValue { get; }
        double? MinDoubleValue { get; }
        double? MaxDoubleValue { get; }
        string StringValue { get; }
        int? MaxLength { get; }
        IEnumerable<IOption> SafetyParameterList { get; }
        IEnumerable<IOption> ValueItems { get; }
        object ReadValue(DriveEntry container);
        void WriteValue(DriveEntry container, object value);
    }

    /// <summary>
    /// Switches for the plausibility checks sent with the catalog.
    /// </summary>
    public interface ICatalogSettings
    {
        bool DisablePlausibilityCheck { get; }
        bool DisableLocalizedPlausibilityCheckErrorMessages { get; }
    }
}
