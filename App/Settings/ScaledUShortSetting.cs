/*
 * Exposes the context's ScaledUShortValue as a double parameter in the UnitRpm unit, rounding the
 * value on write.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class ScaledUShortSetting : DoubleParameter
    {
        public ScaledUShortSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 103, 0, 1000, 50, SafetyGroupNames.Encoder,
            new LocalisedName(UnitNames.UnitRpm), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt16 rounds 49.5 to 50 and 50.5 to 50, because halves go to even, and
            // throws outside 0 to 65535.
            context.ScaledUShortValue = Convert.ToUInt16(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.ScaledUShortValue;
        }
    }
}
