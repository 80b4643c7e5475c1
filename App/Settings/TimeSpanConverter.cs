/*
 * Converts a TimeSpan to and from days:hours:minutes text, so 1 day 2 hours 5 minutes becomes
 * 1:02:05 and seconds are dropped.
 */
namespace App.Settings { using System;
using System.Globalization;



internal class TimeSpanConverter
{
    private const string Format = "d\\:hh\\:mm";

    public TimeSpanConverter()
    {
    }

    internal TimeSpan ParseTimeSpan(string text)
    {
        return TimeSpan.ParseExact(text, Format, CultureInfo.InvariantCulture);
    }

    internal string FormatTimeSpan(TimeSpan value)
    {
        return value.ToString(Format);
    }
}
}
