namespace GARDEZO.Core.Platform.NetworkInformation
{
    /// <summary>
    /// Outcome of a ping.
    /// </summary>
    public enum PingStatus
    {
        Success = 0,
        Failed
    }
}
