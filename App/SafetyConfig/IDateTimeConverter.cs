/*
 * Converts DateTime values to text and parses text back into DateTime values.
 */
using System;

namespace App.SafetyConfig
{
    public interface IDateTimeConverter
    {
        DateTime ParseDateTime(string text);

        string FormatDateTime(DateTime value);
    }
}
