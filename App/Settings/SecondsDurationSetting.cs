/*
 * Keeps the context's SecondsDuration as a TimeSpan, while the parameter is edited as a number of
 * seconds.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class SecondsDurationSetting : DoubleParameter
    {
        internal SecondsDurationSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
                (ParameterId2) 109, 0.1, 10800, 600,
                SafetyGroupNames.EstimatedSpeedConfiguration,
                new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Seconds are scaled to milliseconds for TimeSpan.FromMilliseconds, so 600 becomes a
            // 10-minute span, and TotalSeconds turns it back into 600.
            context.SecondsDuration = TimeSpan.FromMilliseconds(value*1000);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.SecondsDuration.TotalSeconds;
        }
    }
}
