/*
 * Exposes the byte field LimitValueSpeedOverride of an ActivityContext as a parameter that is read
 * and written as a double.
 */
using System;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class ByteLimitSetting : DoubleParameter
	{
		public ByteLimitSetting()
			: base(ParameterId2.ConfigurationParameterSfSlsTd3, 0.0, 255.0, 100.0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitMillisecond))
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Convert.ToByte rounds to the nearest integer with halves to even (2.5 gives 2), and
			// throws OverflowException once the rounded value leaves 0 to 255.
			context.LimitValueSpeedOverride = Convert.ToByte(value);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return (double)context.LimitValueSpeedOverride;
		}
	}
}
