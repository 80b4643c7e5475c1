/*
 * Exposes context.SqsStandstillTime as a double setting in the SQS group under the SqsRampSpeed
 * id, bounded 0 to 65535 with default 1500.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class UInt16TimeParameter : DoubleParameter
    {
        public UInt16TimeParameter(IEnumerable<ICondition> conditions = null) : base(ParameterId2.ConfigurationParameterSfSqsRampSpeed, 0, 65535, 1500, SafetyGroupNames.SqsGroup, new LocalisedName(UnitNames.UnitRpm), conditions)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt32 rounds to the nearest whole number, with halves going to even, so
            // 1500.5 becomes 1500.
            context.SqsStandstillTime = System.Convert.ToUInt32(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SqsStandstillTime;
        }
    }
}
