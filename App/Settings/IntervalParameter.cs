/*
 * Exposes the PtStartValue field of an ActivityContext as a millisecond parameter in the encoder
 * group. It ranges from 0 to 5000 with a default of 2500.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class IntervalParameter : DoubleParameter
    {
        public IntervalParameter(IEnumerable<ICondition> conditions = null)
            : base(ParameterId2.ConfigurationParameterSfDiscrepancyTimeEsValid, 0.0, 5000.0, 2500.0, SafetyGroupNames.Encoder, new LocalisedName(UnitNames.UnitMillisecond), conditions) { }

        protected override void WriteDouble(ActivityContext c, double p)
        {
            // Convert.ToUInt16 rounds half to even, so 2500.5 stores 2500 and 2501.5 stores 2502.
            c.PtStartValue = Convert.ToUInt16(p);
        }

        protected override double ReadDouble(ActivityContext c)
        {
            return c.PtStartValue;
        }
    }
}
