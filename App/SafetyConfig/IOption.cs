using System.Collections.Generic;

namespace App.SafetyConfig
{
	/// <summary>
	/// One selectable choice, with a label, an integer value and the conditions that disable it.
	/// </summary>
	public interface IOption
	{
		string Label { get; }
		int Value { get; }
		IEnumerable<IDisableCondition> DisableConditions { get; }
	}
}
