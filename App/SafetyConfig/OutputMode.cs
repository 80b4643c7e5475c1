namespace App.SafetyConfig
{
    /// <summary>
    /// Off comes first, so a default OutputMode is Off.
    /// </summary>
    public enum OutputMode
    {
        Off,
        Pulsed,
        Steady,
    }
}
