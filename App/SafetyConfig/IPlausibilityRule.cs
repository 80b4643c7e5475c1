/*
 * A plausibility check held as a string in PlausibilityCheckJs, with its error message, related
 * parameters and disable conditions.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IPlausibilityRule
	{
		IEnumerable<IDisableCondition> DisableConditions { get; }
		string PlausibilityCheckJs { get; }
		string ErrorMessage { get; }
		IEnumerable<IRelatedParameter> RelatedParameters { get; }
	}
}
