/*
 * Exposes the context's LargeCounter as a double parameter in the UnitRpm unit, and passes no
 * conditions to the base.
 */
using System;

namespace App.Settings
{
    public class LargeCounterSetting : DoubleParameter
    {
        public LargeCounterSetting()
            : base(
            (ParameterId2) 41, 0, 65535, 1500, SafetyGroupNames.Ramp1,
            new LocalisedName(UnitNames.UnitRpm), null)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt32 rounds to the nearest whole number with halves going to even, and
            // throws on negative values.
            context.LargeCounter = Convert.ToUInt32(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.LargeCounter;
        }
    }
}
