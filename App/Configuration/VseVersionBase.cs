namespace App.Configuration
{
    /// <summary>
    /// The software version of the drive's safety board.
    /// </summary>
    public interface VseVersionBase
    {
        int VseSwMajor { get; }

        int VseSwMinor { get; }

        string DisplayVersion { get; }
    }
}
