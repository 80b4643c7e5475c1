/*
 * Exposes ConfiguredTdOn, held in milliseconds, as a parameter in seconds that takes no
 * conditions.
 */
using System;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class TimeoutSetting2 : DoubleParameter
	{
		public TimeoutSetting2()
			: base(ParameterId2.ConfigurationParameterSfSlsT1, 0.0, 3000.0, 10.0, SafetyGroupNames.SlsGroup, new LocalisedName(UnitNames.UnitSecond))
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Seconds are multiplied by 1000 before rounding to UInt32, so 10 seconds stores 10000
			// and 3000 seconds stores 3,000,000.
			context.ConfiguredTdOn = Convert.ToUInt32(value * 1000.0);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return (double)context.ConfiguredTdOn / 1000.0;
		}
	}
}
