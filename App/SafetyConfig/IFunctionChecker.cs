/*
 * Checks whether one safety function, or a list of them, is allowed in a given configuration.
 */
using System.Collections.Generic;
using Safe.Core;

namespace App.SafetyConfig
{
	public interface IFunctionChecker
	{
		bool IsAllowed(SafetyFunctionId functionId, ISafetyConfiguration configuration);
		bool AreAllowed(IList<SafetyFunctionId> functionIds, ISafetyConfiguration configuration);
	}
}
