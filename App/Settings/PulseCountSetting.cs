/*
 * Exposes the 16-bit SdcTdUp field as a double-valued parameter with optional conditions.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class PulseCountSetting : DoubleParameter
	{
		public PulseCountSetting(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSlsTd1, 20.0, 65535.0, 1000.0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitMillisecond), conditions)
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Convert.ToUInt16 rounds halves to even, so 1000.5 stores 1000, and it throws once
			// the rounded value leaves 0 to 65535.
			context.SdcTdUp = Convert.ToUInt16(value);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return context.SdcTdUp;
		}
	}
}
