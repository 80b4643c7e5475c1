/*
 * Maps the Profisafe watchdog time parameter, from 10 to 65535 ms with a default of 10, onto the
 * PtZero field of an ActivityContext.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class UnsignedWordParameter : DoubleParameter
    {
        public UnsignedWordParameter(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterFWdTime, 10.0, 65535.0, 10.0, SafetyGroupNames.Profisafe, new LocalisedName(UnitNames.UnitMillisecond), conditions) { }

        protected override void WriteDouble(ActivityContext c, double p)
        {
            // 65535 is UInt16.MaxValue, so the full range fits. Fractions round half to even, so
            // 10.5 stores 10.
            c.PtZero = Convert.ToUInt16(p);
        }

        protected override double ReadDouble(ActivityContext c)
        {
            return c.PtZero;
        }
    }
}
