/*
 * Exposes the context's DateStamp as text, formatting dates with the injected encoder on read and
 * parsing text back into dates on write.
 */
using System;

namespace App.Settings
{
    internal class DateStampedTextSetting : StringParameterBase
    {
        private readonly IDateTextEncoder dateEncoder;

        /// <summary>
        /// The default is the current time, formatted once at construction through the argument,
        /// because the field is assigned only after the base call.
        /// </summary>
        public DateStampedTextSetting(IDateTextEncoder dateEncoder)
            : base((ParameterId2) 7, null, SafetyGroupNames.Verification, (ControlType) 6, dateEncoder.FormatDate(DateTime.Now))
        {
            this.dateEncoder = dateEncoder;
        }

        protected override void SetStringValue(ActivityContext context, System.String value)
        {
            context.DateStamp = this.dateEncoder.ParseDate(value);
        }

        protected override System.String GetStringValue(ActivityContext context)
        {
            return this.dateEncoder.FormatDate(context.DateStamp);
        }
    }
}
