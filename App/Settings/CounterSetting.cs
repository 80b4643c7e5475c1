/*
 * Exposes the 16-bit MaxSpeedAtTd field of an ActivityContext as a double-valued parameter,
 * passing any optional conditions through to the base.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class CounterSetting : DoubleParameter
	{
		public CounterSetting(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSqsTd1, 20.0, 65535.0, 20.0, SafetyGroupNames.SqsGroup, new LocalisedName(UnitNames.UnitMillisecond), conditions)
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Convert.ToUInt16 rounds halves to even and throws OverflowException once the rounded
			// value leaves 0 to 65535.
			context.MaxSpeedAtTd = Convert.ToUInt16(value);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return context.MaxSpeedAtTd;
		}
	}
}
