/*
 * A NamedValue that stores operating time as a TimeSpan plus a separate year count. The base text
 * Value is left empty.
 */
using System;

namespace App.SafetyConfig
{
    public class OperatingTimeValue : NamedValue
    {
        TimeSpan _opTime;
        int _opYears;

        public OperatingTimeValue(string name, TimeSpan value, int years)
            : base(name, "")
        {
            TimeValue = value;
            // Years is stored apart from TimeValue, and the constructor does not fold one into the
            // other.
            Years = years;
        }

        /// <summary>
        /// Operating time as h:m:s.
        /// </summary>
        public TimeSpan TimeValue
        {
            get { return _opTime; }
            set { _opTime = value; }
        }

        /// <summary>
        /// Number of years.
        /// </summary>
        public int Years
        {
            get { return _opYears; }
            set { _opYears = value; }
        }
    }
}
