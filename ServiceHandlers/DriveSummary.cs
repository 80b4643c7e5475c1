namespace ServiceHandlers
{
    /// <summary>
    /// What the commissioning report shows of the drive's safety board.
    /// </summary>
    public class DriveSummary
    {
        public string Version { get; set; }
    }
}
