/*
 * Exposes the context's SignedByteValue as a percentage parameter, narrowing it to sbyte on write
 * and widening it back to double on read.
 */
using System;

namespace App.Settings
{
    public class SignedByteSetting : DoubleParameter
    {
        public SignedByteSetting(
            System.Collections.Generic.IEnumerable<ICondition> conditions = null)
            : base(
            (ParameterId2) 107, 1, 99, 50, SafetyGroupNames.Encoder,
            new LocalisedName(UnitNames.UnitPercentage), conditions)
        {
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToSByte rounds halves to even and throws outside -128 to 127.
            context.SignedByteValue = Convert.ToSByte(value);
        }

        protected override double ReadDouble(ActivityContext context)
        {
            return context.SignedByteValue;
        }
    }
}
