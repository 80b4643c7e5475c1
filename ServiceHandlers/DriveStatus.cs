namespace ServiceHandlers
{
    public enum DriveStatus
    {
        NotReady,
        Ready,
        ActiveFault,
        ActiveAlarm,
        MotorRunning
    }
}
