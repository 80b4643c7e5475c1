/*
 * Binds the context's Code string to a string parameter with an empty default, storing and
 * returning the value unchanged with no conversion.
 */
using System;

namespace App.Settings
{
    public class CodeSetting : StringParameterBase
    {
        public CodeSetting()
            : base((ParameterId2) 6, 31, SafetyGroupNames.Verification, (ControlType) 2, String.Empty)
        {
        }

        protected override void SetStringValue(ActivityContext context, System.String value)
        {
            context.Code = value;
        }

        protected override System.String GetStringValue(ActivityContext context)
        {
            return context.Code;
        }
    }
}
