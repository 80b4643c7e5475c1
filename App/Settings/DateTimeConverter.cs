/*
 * Converts between DateTime and fixed text of the form yyyy-MM-dd HH:mm under the invariant
 * culture, so seconds are dropped when formatting.
 */
namespace App.Settings { using System;
using System.Globalization;



public class DateTimeConverter : IDateTextEncoder
{
    private readonly string format = "yyyy-MM-dd HH:mm";

    public DateTimeConverter()
    {
    }

    public DateTime ParseDate(string text)
    {
        // ParseExact throws FormatException unless the text matches exactly; seconds make it fail.
        return DateTime.ParseExact(text, format, CultureInfo.InvariantCulture);
    }

    public string FormatDate(DateTime value)
    {
        return value.ToString(format, CultureInfo.InvariantCulture);
    }
}
}
