/*
 * Binds the context's Name string to a string parameter with an empty default, handing values over
 * unchanged in both directions.
 */
using System;

namespace App.Settings
{
    public class NameSetting : StringParameterBase
    {
        public NameSetting()
            : base((ParameterId2) 5, 31, SafetyGroupNames.Verification, (ControlType) 2, String.Empty)
        {
        }

        protected override void SetStringValue(ActivityContext context, System.String value)
        {
            context.Name = value;
        }

        protected override System.String GetStringValue(ActivityContext context)
        {
            return context.Name;
        }
    }
}
