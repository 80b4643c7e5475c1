namespace GARDEZO.Core.Datalogger.Status
{
    /// <summary>
    /// Status and current values of a datalogger.
    /// </summary>
    public interface IDataloggerSignalValues
    {
        IDataloggerStatus Status { get; }
    }

    public interface IDataloggerStatus
    {
        MainState MainDataLoggerState { get; }

        TriggerState Buffer1TriggerState { get; }

        TriggerState Buffer2TriggerState { get; }

        BufferState Buffer1State { get; }

        BufferState Buffer2State { get; }

        bool Error { get; }
    }

    /// <summary>
    /// The log files kept by a datalogger.
    /// </summary>
    public interface IDataloggerDataFileInfo
    {
        byte SavedFilesCounter { get; }

        byte LatestFileNumber { get; }

        byte MaxFileAmount { get; }
    }
}
