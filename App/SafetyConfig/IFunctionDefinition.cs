/*
 * Describes a safety function, keyed by its inherited FunctionId: its icon, its required and
 * hidden flags, images, parameters, dependent parameters, related functions and plausibility
 * rules.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IFunctionDefinition : IFunctionReference
	{
		string IconName { get; }
		bool Required { get; }
		bool HiddenInAddFunctions { get; }
		IEnumerable<IFunctionImage> Images { get; }
		IEnumerable<IParameterDefinition> Parameters { get; }
		IEnumerable<IDependentParameter> DependentParameters { get; }
		IEnumerable<IFunctionReference> RelatedFunctions { get; }
		IEnumerable<IPlausibilityRule> Rules { get; }
	}
}
