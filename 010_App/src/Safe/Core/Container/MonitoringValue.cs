namespace Safe.Core.Container
{
    /// <summary>
    /// Implicitly numbered from zero, so reordering changes persisted values.
    /// </summary>
    public enum MonitoringValue
    {
        Time,
        TimeZeroSpeed,
        TimeZeroSpeedRamp,
        // Other names. Each page shows one picture per mode, numbered in this order (SS1_1 to SS1_3,
        // SQS_..._1 to _3, SS2_SOS_1 to _3); ValueN and MonitoringTime* name the value and option directly.
        None = Time,
        Ramp = TimeZeroSpeed,
        Deceleration = TimeZeroSpeedRamp,
        TimeControlled = Time,
        SpeedMonitored = TimeZeroSpeed,
        RampMonitored = TimeZeroSpeedRamp,
        MonitoringTime = Time,
        MonitoringTimeZeroSpeed = TimeZeroSpeed,
        MonitoringTimeZeroSpeedRamp = TimeZeroSpeedRamp,
        Value0 = Time,
        Value1 = TimeZeroSpeed,
        Value2 = TimeZeroSpeedRamp,
        VALON_EQ = Time,
        VALON_FEQ = TimeZeroSpeed,
        RESS = TimeZeroSpeedRamp,
    }
}
