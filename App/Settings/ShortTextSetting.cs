/*
 * Binds the context's ShortText to a string parameter with an empty default, storing and returning
 * the string as given without conversion.
 */
using System;

namespace App.Settings
{
    public class ShortTextSetting : StringParameterBase
    {
        public ShortTextSetting()
            : base((ParameterId2) 9, 127, SafetyGroupNames.Verification, (ControlType) 5, String.Empty)
        {
        }

        protected override void SetStringValue(ActivityContext context,
            String value)
        {
            context.ShortText = value;
        }

        protected override String GetStringValue(ActivityContext context)
        {
            return context.ShortText;
        }
	}
}
