/*
 * Exposes SosSpeedDeviationDelay as a double parameter; a write also adds Sos to the context's
 * active safety functions, while a read only returns the stored value.
 */
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class GainSetting2 : DoubleParameter
	{
		public GainSetting2(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSosRevolutionLimit, 0.01, 100.0, 0.2, SafetyGroupNames.SosGroup, new LocalisedName(UnitNames.UnitRevolution), conditions)
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Stored exactly as given, with no scaling or integer rounding.
			context.SosSpeedDeviationDelay = value;
			
			// make an "editable" copy of the object
			IList<ActiveSafetyFunctions> list = new List<ActiveSafetyFunctions>(context.ActiveFunctions);
			
			// modify it
			list.Add(ActiveSafetyFunctions.Sos);
			
			// assign it
			context.ActiveFunctions = list;
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return (double)context.SosSpeedDeviationDelay;
		}
	}
}
