/*
 * Exposes the context's ShortCounter as a double parameter in the UnitNa unit, narrowing the value
 * to ushort on each write.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    internal class ShortCounterSetting : DoubleParameter
    {
        public ShortCounterSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 105, 1, 65535, 1, SafetyGroupNames.Encoder,
            new LocalisedName(UnitNames.UnitNa), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt16 rounds halves to even and throws OverflowException for values below
            // 0 or above 65535.
            context.ShortCounter = Convert.ToUInt16(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.ShortCounter;
        }
    }
}
