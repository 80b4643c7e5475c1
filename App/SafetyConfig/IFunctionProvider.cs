/*
 * Supplies the available safety function definitions.
 */
using System.Collections.Generic;

namespace App.SafetyConfig
{
	public interface IFunctionProvider
	{
		IEnumerable<IFunctionDefinition> GetFunctions();
	}
}
