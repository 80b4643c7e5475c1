/*
 * Exposes the context's UShortValue as a double parameter in the UnitNa unit, narrowing the value
 * to ushort on every write.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    internal class UShortSetting : DoubleParameter
    {
        public UShortSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 106, 1, 65535, 1, SafetyGroupNames.Encoder,
            new LocalisedName(UnitNames.UnitNa), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt16 rounds to the nearest whole number with halves going to even (1.5
            // becomes 2, 2.5 becomes 2), and throws outside 0 to 65535.
            context.UShortValue = Convert.ToUInt16(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.UShortValue;
        }
    }
}
