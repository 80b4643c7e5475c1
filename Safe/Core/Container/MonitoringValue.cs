/*
 * Lists three monitoring choices, valued 0 to 2 in declaration order.
 */
namespace Safe.Core.Container
{
    public enum MonitoringValue
    {
        Time,
        TimeZeroSpeed,
        TimeZeroSpeedRamp
    }
}
