/*
 * Exposes the context's MillisecondsDuration, kept as whole milliseconds, as a parameter entered
 * in seconds.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class MillisecondsDurationSetting : DoubleParameter
    {
        public MillisecondsDurationSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 42, 0, 3000, 0, SafetyGroupNames.Ramp1,
            new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // 0.1234 s times 1000 is 123.4, which Convert.ToUInt32 rounds to 123, so precision
            // finer than a millisecond is lost; negative values throw.
            context.MillisecondsDuration = Convert.ToUInt32(value*1000);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.MillisecondsDuration/1000d;
        }
    }
}
