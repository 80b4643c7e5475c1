/*
 * Maps the context's ByteValue onto a double parameter in pulses, converting the value on every
 * write and every read.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class ByteSetting : DoubleParameter
    {
        public ByteSetting(
            IEnumerable<ICondition> conditions)
            : base(
            (ParameterId2) 108, 1, 100, 1, SafetyGroupNames.Encoder,
            new LocalisedName(UnitNames.UnitPulses), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToByte rounds to the nearest whole number with halves going to even (2.5
            // becomes 2), and throws OverflowException outside 0 to 255.
            context.ByteValue = Convert.ToByte(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.ByteValue;
        }
    }
}
