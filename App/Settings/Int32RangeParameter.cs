/*
 * Exposes context.SmsNegativeSpeedLimit as a double-valued setting in rpm, bounded -65535 to 0
 * with default 0.
 */
using System;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class Int32RangeParameter : DoubleParameter
    {
        public Int32RangeParameter() : base(ParameterId2.ConfigurationParameterSfSmsLimitMinus, -65535, 0, 0, SafetyGroupNames.SmsGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToInt32 rounds halves to the even neighbour, so -10.5 is stored as -10 and
            // -11.5 as -12.
            context.SmsNegativeSpeedLimit = System.Convert.ToInt32(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SmsNegativeSpeedLimit;
        }
    }
}
