namespace ServiceHandlers
{
    /// <summary>
    /// Whether the connected drive is online, its name and its status.
    /// </summary>
    public class OnlineStatus
    {
        public bool DriveOnline { get; set; }

        public string AntriebsName { get; set; }

        public DriveStatus DeviceStatus { get; set; }
    }
}
