namespace App.SafetyConfig
{
    /// <summary>
    /// Idle comes first, so a default OperatingState is Idle.
    /// </summary>
    public enum OperatingState
    {
        Idle,
        Starting,
        Running,
        Stopping,
        Stopped,
        Faulted,
        Resetting,
        Maintenance,
    }
}
