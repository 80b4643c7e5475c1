/*
 * Abstract base for a function definition. It fixes the function id, icon name, Required flag and
 * HiddenInAddFunctions flag at construction, and leaves five collections for each subclass to
 * supply. The same collections are also exposed under ServiceHandlers.ISafetyFunction member
 * names, so handler code and settings code read one source of data. hiddenInAddFunctions defaults
 * to false, so an entry is hidden only when a caller passes true.
 */
namespace App.Settings
{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    using System.Collections.Generic;

    public abstract class SafetyFunctionDefinition : CatalogEntry, Encoder
    {
        private ParameterKind functionId;
        private string iconName;
        private bool required;
        private bool hiddenInAddFunctions;
        /// <summary>
        /// Nothing here caches these collections, so the subclass getter runs again on every read,
        /// including reads made through the handler interface members below.
        /// </summary>
        public abstract IEnumerable<IPage> FunctionImages { get; }
        public abstract IEnumerable<ConfigItem> FunctionVariants { get; }
        public abstract IEnumerable<IBinding> FunctionDependencies { get; }
        public abstract IEnumerable<Encoder> FunctionConditions { get; }
        public abstract IEnumerable<ICheck> FunctionSettings { get; }

        protected SafetyFunctionDefinition(string iconName, bool required, ParameterKind functionId, bool hiddenInAddFunctions = false)
        {
            this.IconName = iconName;
            this.Required = required;
            this.FunctionId = functionId;
            this.HiddenInAddFunctions = hiddenInAddFunctions;
        }

        public ParameterKind FunctionId
        {
            get
            {
                return this.functionId;
            }

            private set
            {
                this.functionId = value;
            }
        }

        public string IconName
        {
            get
            {
                return this.iconName;
            }

            private set
            {
                this.iconName = value;
            }
        }

        public bool Required
        {
            get
            {
                return this.required;
            }

            private set
            {
                this.required = value;
            }
        }

        public bool HiddenInAddFunctions
        {
            get
            {
                return this.hiddenInAddFunctions;
            }

            private set
            {
                this.hiddenInAddFunctions = value;
            }
        }

        // The same page as the handlers read it (ServiceHandlers.ISafetyFunction).
        IEnumerable<ServiceHandlers.IFunctionParameter> ServiceHandlers.ISafetyFunction.Parameters { get { return FunctionVariants; } }
        /// <summary>
        /// These explicit members compile only because IEnumerable&lt;T&gt; is covariant and each
        /// element type converts by reference; for example, every IBinding must also be an
        /// IDependentParameter. A null collection from the subclass is passed straight through to
        /// the handler.
        /// </summary>
        IEnumerable<App.SafetyConfig.IDependentParameter> ServiceHandlers.ISafetyFunction.AffectedFieldIds { get { return FunctionDependencies; } }
        IEnumerable<App.SafetyConfig.IFunctionReference> ServiceHandlers.ISafetyFunction.RequiredFunctionIds { get { return FunctionConditions; } }
        IEnumerable<App.SafetyConfig.IPlausibilityRule> ServiceHandlers.ISafetyFunction.PlausibilityChecks { get { return FunctionSettings; } }
        IEnumerable<IPage> ServiceHandlers.ISafetyFunction.SafetFunctionImageInformation { get { return FunctionImages; } }
    }
}
