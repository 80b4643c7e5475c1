/*
 * Stores a whole-hour count in the context's HourlyInterval as a TimeSpan and reads it back as
 * hours.
 */
using System;
using System.Collections.Generic;

namespace App.Settings
{
    public class HourlyIntervalSetting : DoubleParameter
    {
        private readonly TimeSpanConverter timeSpanConverter;

        /// <summary>
        /// This is added to any interval shorter than itself, so an entry of 0 hours is stored as
        /// 100 ms rather than as an empty span.
        /// </summary>
        private readonly TimeSpan minimumInterval = new TimeSpan(0, 0, 0, 0, 100);

        internal HourlyIntervalSetting(TimeSpanConverter timeSpanConverter,
            IEnumerable<ICondition> conditions = null)
            : base((ParameterId2) 110, 0, 720, 720, SafetyGroupNames.Encoder, new LocalisedName(UnitNames.UnitNa), conditions)
        {
            this.timeSpanConverter = timeSpanConverter;
        }

        protected override void WriteDouble(ActivityContext context, double value)
        {
            var interval = new TimeSpan(0, Convert.ToUInt16(value), 0, 0, 0);

            if (interval < this.minimumInterval)
                interval = interval + this.minimumInterval;

            context.HourlyInterval = interval;
        }

        protected override double ReadDouble(ActivityContext context)
        {
            var timeSpan = context.HourlyInterval;

            // The result is Days times 24 plus Hours: 30 hours is 1 day 6 hours and reads back as
            // 30, while the 100 ms floor and any minutes read as 0.
            return timeSpan.Days * 24 + context.HourlyInterval.Hours;
        }
    }
}
