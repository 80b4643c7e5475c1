/*
 * Handles two SQS ramp deceleration times, entered in seconds between 0 and 3000 and stored in the
 * context as whole milliseconds. The ParameterId given to the constructor picks the target field.
 * The Min id maps to SqsRamp2DecTime and the Max id maps to SqsRamp1DecTime. Any other id throws
 * NotImplementedException on both read and write.
 */
using System;
using System.Collections.Generic;
using Safe.Core.Container;
using App.Settings;
namespace App.Settings
{
    public class SqsRampDecTimeParameter : DoubleParameter
    {
        public SqsRampDecTimeParameter(ParameterId2 parameterId, double defaultValue, IEnumerable<ICondition> conditions = null) : base(parameterId, 0, 3000, defaultValue, SafetyGroupNames.SqsGroup, new LocalisedName(UnitNames.UnitSecond), conditions)
        {
        }
        protected override void WriteDouble(ActivityContext context, double value)
        {
            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfSqsRampDecTimeMin:
                    // Scaling by 1000 turns seconds into milliseconds, so 1.25 s is stored as
                    // 1250. Convert.ToUInt32 rounds away any fraction of a millisecond.
                    context.SqsRamp2DecTime = System.Convert.ToUInt32(value * 1000);
                    return;
                case ParameterId2.ConfigurationParameterSfSqsRampDecTimeMax:
                    context.SqsRamp1DecTime = System.Convert.ToUInt32(value * 1000);
                    return;
                default:
                    throw new NotImplementedException(string.Format("SqsRampDecTime writing not implemented for parameter id {0}", ParameterId));
            }
        }
        protected override double ReadDouble(ActivityContext context)
        {
            switch (ParameterId)
            {
                case ParameterId2.ConfigurationParameterSfSqsRampDecTimeMin:
                    // Dividing by 1000d forces floating-point division, so 1250 reads back as 1.25
                    // instead of truncating to 1.
                    return context.SqsRamp2DecTime / 1000d;
                case ParameterId2.ConfigurationParameterSfSqsRampDecTimeMax:
                    return context.SqsRamp1DecTime / 1000d;
                default:
                    throw new NotImplementedException(string.Format("SqsRampDecTime Reading not implemented for parameter id {0}", ParameterId));
            }
        }
    }
}
