/*
 * Exposes the context's Timeout, held as whole milliseconds, as a parameter edited in seconds.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    internal class TimeoutSetting : DoubleParameter
    {
        public TimeoutSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 48, 0, 3000, 0, SafetyGroupNames.Ramp2,
            new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // 3.25 s becomes 3250 through Convert.ToUInt32, and the read divides by 1000d so that
            // 3250 returns 3.25.
            context.Timeout = Convert.ToUInt32(value*1000);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.Timeout/1000d;
        }
    }
}
