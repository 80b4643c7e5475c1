namespace GARDEZO.Core.Device.Control
{
    /// <summary>
    /// Raised with each new status a device reports.
    /// </summary>
    public delegate void DeviceStatusUpdated(IProcessData processData);

    public enum DeviceState
    {
        NotAvailable = 0,
        NotReady,
        Ready,
        Normal,
        EmergencyStop,
        Started,
        Stopped
    }

    public enum FaultState
    {
        None = 0,
        NoFault,
        Detected,
        Active,
        Occurred
    }

    public enum AlarmState
    {
        None = 0,
        NoAlarm,
        Detected,
        Active
    }

    public enum ControlPlace
    {
        NotAvailable = 0,
        Local,
        Remote,
        Io,
        Fieldbus,
        Panel,
        Pc
    }

    public enum ControlState
    {
        Off = 0,
        HandOn,
        AutoOn
    }
}
