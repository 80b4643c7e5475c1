/*
 * Exposes the 16-bit MaxSpeedAtTd2 field as a double-valued parameter, passing any optional
 * conditions through to the base.
 */
using System;
using System.Collections.Generic;
using Safe.Core;
using Safe.Core.Container;

namespace App.Settings
{
	public class ThresholdSetting2 : DoubleParameter
	{
		public ThresholdSetting2(IEnumerable<ICondition> conditions = null)
			: base(ParameterId2.ConfigurationParameterSfSqsTd2, 0.0, 65535.0, 0.0, SafetyGroupNames.SqsGroup, new LocalisedName(UnitNames.UnitMillisecond), conditions)
		{
		}

		protected override void WriteDouble(ActivityContext context, double value)
		{
			// Convert.ToUInt16 rounds to a whole number, so 12.7 stores 13, and throws
			// OverflowException once the rounded value leaves 0 to 65535.
			context.MaxSpeedAtTd2 = Convert.ToUInt16(value);
		}

		protected override double ReadDouble(ActivityContext context)
		{
			return context.MaxSpeedAtTd2;
		}
	}
}
