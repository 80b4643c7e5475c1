/*
 * Exposes context.SmsPositiveSpeedLimit as a double-valued setting in rpm, bounded 0 to 65535 with
 * default 0.
 */
using System;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class Int32TimeParameter : DoubleParameter
    {
        public Int32TimeParameter() : base(ParameterId2.ConfigurationParameterSfSmsLimitPlus, 0, 65535, 0, SafetyGroupNames.SmsGroup, new LocalisedName(UnitNames.UnitRpm), null)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToInt32 rounds halves to the even neighbour, so 10.5 is stored as 10 and
            // 11.5 as 12.
            context.SmsPositiveSpeedLimit = System.Convert.ToInt32(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SmsPositiveSpeedLimit;
        }
    }
}
