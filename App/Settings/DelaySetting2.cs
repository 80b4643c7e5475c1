/*
 * Exposes ActualStoTime as a parameter in seconds, while the context holds whole milliseconds;
 * each direction converts between the two.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class DelaySetting2 : DoubleParameter
	{
		public DelaySetting2(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSqsT1, 0.0, 3000.0, 0.3, SafetyGroupNames.SqsGroup, new LocalisedName(UnitNames.UnitSecond), conditions)
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Seconds are scaled to milliseconds before rounding, so 0.3 stores 300, and 3000
			// stores 3,000,000, which fits in UInt32.
			context.ActualStoTime = Convert.ToUInt32(value * 1000.0);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			// A stored 300 reads back as 0.3, so any input finer than a millisecond is lost after
			// a round trip.
			return (double)context.ActualStoTime / 1000.0;
		}
	}
}
