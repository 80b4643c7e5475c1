/*
 * Defines a safety parameter's limits, decimal places, default, unit, UI type, group, options and
 * disable conditions. The nullable numbers may be left unset, and values are held in the
 * configuration passed to GetValue and SetValue rather than here.
 */
using System.Collections.Generic;
using Safe.Core;

namespace App.SafetyConfig
{
	public interface IParameterDefinition : IParameterRef
	{
		string LanguageId { get; }
		double? MinValue { get; }
		double? MaxValue { get; }
		ushort? DecimalPlaces { get; }
		double? DefaultValue { get; }
		string Unit { get; }

		object GetValue(ISafetyConfiguration configuration);
		void SetValue(ISafetyConfiguration configuration, object value);

		SafetyParameterUiType Datatype { get; }
		string GroupLangId { get; }
		ILocalisable Group { get; }
		IList<IOption> Options { get; }
		IEnumerable<IDisableCondition> DisableConditions { get; }
	}
}
