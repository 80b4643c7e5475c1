/*
 * Holds the unit name keys as internal static strings, each with the UNIT. prefix. They are plain
 * static fields, not const, so they cannot be used as switch case labels.
 */
namespace App.Settings
{
    internal static class UnitNames
    {
        internal static string UnitRevolution = "UNIT.REVOLUTION";
        internal static string UnitSecond = "UNIT.SECOND";
        internal static string UnitMillisecond = "UNIT.MILLSECOND";
        internal static string UnitRpm = "UNIT.RPM";
        internal static string UnitRpmS = "UNIT.RPM_S";
        internal static string UnitNa = "UNIT.NA";
        internal static string UnitPercentage = "UNIT.PERCENTAGE";
        internal static string UnitPulsesRevolution = "UNIT.PULSES_REVOLUTION";
        internal static string UnitPulses = "UNIT.PULSES";
    }
}
