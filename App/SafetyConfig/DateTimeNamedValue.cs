/*
 * A NamedValue that carries a DateTime instead of text. The base Value is set to an empty string,
 * so only DateTimeValue holds the data.
 */
using System;

namespace App.SafetyConfig
{
    public class DateTimeNamedValue : NamedValue
    {
        DateTime _dateTime;

        public DateTimeNamedValue(string name, DateTime value)
            : base(name, "")
        {
            DateTimeValue = value;
        }

        public DateTime DateTimeValue
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }
    }
}
