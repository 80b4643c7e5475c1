/*
 * Binds the context's Label string to a string parameter with an empty default, passing values
 * through unchanged in both directions.
 */
using System;

namespace App.Settings
{
    public class LabelSetting : StringParameterBase
    {
        public LabelSetting()
            : base((ParameterId2) 4, 31, SafetyGroupNames.Verification, (ControlType) 2, String.Empty)
        {
        }

        protected override void SetStringValue(ActivityContext context, System.String value)
        {
            context.Label = value;
        }

        protected override System.String GetStringValue(ActivityContext context)
        {
            return context.Label;
        }
    }
}
