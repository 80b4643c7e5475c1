/*
 * Exposes the context's SecondsValue, held as whole milliseconds, as a parameter edited in
 * seconds.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class SecondsSetting : DoubleParameter
    {
        public SecondsSetting(
            IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 44, 0, 3000, 0, SafetyGroupNames.Ramp1,
            new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // 1.5 s is stored as 1500 after Convert.ToUInt32 rounds, and the read divides by 1000d
            // so that 1500 returns 1.5 rather than an integer quotient.
            context.SecondsValue = Convert.ToUInt32(value*1000);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.SecondsValue/1000d;
        }
    }
}
