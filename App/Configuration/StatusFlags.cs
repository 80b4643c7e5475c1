using System;

namespace App.Configuration
{
    [Flags]
    public enum StatusFlags
    {
        None = 0,
        FaultsPresent = 1,
        NoFaults = 2,
        Heartbeat = 4,
        SafeMode = 8,
        Alarm = 16,

        // The same bits under the names the operating-status handler (009) uses: the drive is
        // ready when it has no faults, and runs in safe mode once started.
        SERVICETOOL_READY = NoFaults,
        RUN = SafeMode,
        FAULT = FaultsPresent,
        ALARM = Alarm,

        // The same bits under the names the real drives (004) use: a started drive runs, with or
        // without its motor turning, and a stopped drive without fault or alarm is ready.
        Ready = NoFaults,
        DriveIsRunning = SafeMode,
        MotorState = SafeMode,
        FaultState = FaultsPresent,
        AlarmState = Alarm
    }
}
