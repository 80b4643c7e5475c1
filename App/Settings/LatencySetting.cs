/*
 * Exposes SpeedDeviationDelayIncrease, held in milliseconds, as a parameter in seconds that takes
 * no conditions.
 */
using System;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class LatencySetting : DoubleParameter
	{
		public LatencySetting()
			: base(ParameterId2.ConfigurationParameterSfSs1T1, 0.0, 3000.0, 0.3, SafetyGroupNames.Ss1Group, new LocalisedName(UnitNames.UnitSecond))
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Seconds are multiplied by 1000 and then rounded to UInt32, so 0.3 is stored as 300
			// and 2.5 as 2500.
			context.SpeedDeviationDelayIncrease = Convert.ToUInt32(value * 1000.0);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return (double)context.SpeedDeviationDelayIncrease / 1000.0;
		}
	}
}
