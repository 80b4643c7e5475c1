/*
 * Exposes context.SsmSpeedLimit as a double setting in rpm, bounded 0 to 65535 with default 0.
 */
using System;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class UInt32CounterParameter : DoubleParameter
    {
        public UInt32CounterParameter() : base(ParameterId2.ConfigurationParameterSfSsmMaxLimit, 0, 65535, 0, SafetyGroupNames.SsmGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt32 rounds to a whole number and throws OverflowException if the
            // rounded value is negative.
            context.SsmSpeedLimit = System.Convert.ToUInt32(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SsmSpeedLimit;
        }
    }
}
