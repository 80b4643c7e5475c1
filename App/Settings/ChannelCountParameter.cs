/*
 * Maps the encoder increment count, in pulses and ranging from 1 to 16383 with a default of 1024,
 * onto the SWCFMscRefValue field of an ActivityContext.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class ChannelCountParameter : DoubleParameter
    {
        public ChannelCountParameter(IEnumerable<ICondition> conditions)
            : base(ParameterId2.ConfigurationParameterEncNoIncrements, 1, 16383, 1024, SafetyGroupNames.Encoder, new LocalisedName(UnitNames.UnitPulses), conditions) { }

        protected override void WriteDouble(ActivityContext c, double p)
        {
            // Convert.ToUInt16 rounds to the nearest integer and breaks ties to even, so 1024.5 is
            // stored as 1024.
            c.SWCFMscRefValue = Convert.ToUInt16(p);
        }

        protected override double ReadDouble(ActivityContext c)
        {
            return c.SWCFMscRefValue;
        }
    }
}
