/*
 * Exposes context.SbcSpeedThreshold as a double setting in rpm for the SBC group, bounded 0 to 999
 * with default 0. Callers may pass optional conditions.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class UInt16RangeParameter : DoubleParameter
    {
        public UInt16RangeParameter(IEnumerable<ICondition> conditions = null) : base(ParameterId2.ConfigurationParameterSfSbcSpeed, 0, 999, 0, SafetyGroupNames.SbcGroup, new LocalisedName(UnitNames.UnitRpm), conditions)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            // Convert.ToUInt16 rounds to a whole number. The 0 to 999 bounds sit well inside its 0
            // to 65535 range.
            context.SbcSpeedThreshold = System.Convert.ToUInt16(value);
        }
        protected override double ReadDouble(ActivityContext context)
        {
            return context.SbcSpeedThreshold;
        }
    }
}
