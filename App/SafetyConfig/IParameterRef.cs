/*
 * Anything that refers to a safety parameter by its identifier.
 */
using Safe.Core;

namespace App.SafetyConfig
{
	public interface IParameterRef
	{
		SafetyParameterId ParameterId { get; }
	}
}
