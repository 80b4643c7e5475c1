/*
 * Exposes the 16-bit SpeedChangeRate field of an ActivityContext as a double-valued parameter.
 */
using System;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class PulseWidthSetting : DoubleParameter
	{
		public PulseWidthSetting()
			: base(ParameterId2.ConfigurationParameterSfSlsTd2, 0.0, 65535.0, 20.0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitMillisecond))
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Rounding is to nearest with halves to even, so 20.5 is stored as 20, and values that
			// round past 65535 throw.
			context.SpeedChangeRate = Convert.ToUInt16(value);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return (double)context.SpeedChangeRate;
		}
	}
}
