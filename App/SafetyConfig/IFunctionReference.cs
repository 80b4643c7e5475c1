/*
 * Anything that refers to a safety function by its identifier.
 */
using Safe.Core;

namespace App.SafetyConfig
{
	public interface IFunctionReference
	{
		SafetyFunctionId FunctionId { get; }
	}
}
