namespace App.Configuration
{
    /// <summary>
    /// A snapshot of the drive's operating status and speed.
    /// </summary>
    public class SafetyStatus
    {
        public double Speed { get; set; }

        public StatusFlags Status { get; set; }
    }
}
