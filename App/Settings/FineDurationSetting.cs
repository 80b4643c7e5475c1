/*
 * Holds the context's FineDuration, stored as whole milliseconds, as a parameter edited in
 * seconds.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class FineDurationSetting : DoubleParameter
    {
        public FineDurationSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 45, 0, 3000, 0.1,
            SafetyGroupNames.Ramp1,
            new LocalisedName(UnitNames.UnitSecond),
            conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Seconds become whole milliseconds through Convert.ToUInt32, so 2.5 is stored as
            // 2500; the 1000d divisor on read keeps the fraction, so 2500 reads back as 2.5.
            context.FineDuration = Convert.ToUInt32(value*1000);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.FineDuration/1000d;
        }
    }
}
