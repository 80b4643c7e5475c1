/*
 * A parameter that plays five reference and condition roles and lists the related parameters it
 * depends on.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IDependentParameter : IDisableCondition, IRelatedParameter, IFunctionReference, IConditionalParameter, IParameterRef
	{
		IList<IRelatedParameter> DependedParameters { get; }
	}
}
