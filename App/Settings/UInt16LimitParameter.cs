/*
 * Exposes context.SsmFilterTime as a double setting in milliseconds, bounded 0 to 65535 with
 * default 0.
 */
using System;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class UInt16LimitParameter : DoubleParameter
    {
        public UInt16LimitParameter() : base(ParameterId2.ConfigurationParameterSfSsmTd2, 0, 65535, 0, SafetyGroupNames.SsmGroup, new LocalisedName(UnitNames.UnitMillisecond), null)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt16 rounds to the nearest whole number and throws OverflowException if
            // the rounded value falls outside 0 to 65535.
            context.SsmFilterTime = System.Convert.ToUInt16(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SsmFilterTime;
        }
    }
}
