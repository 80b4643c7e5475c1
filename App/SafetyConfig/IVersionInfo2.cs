namespace App.SafetyConfig
{
    /// <summary>
    /// Version parts are strings, so compare them as text, not as numbers.
    /// </summary>
    public interface IVersionInfo2
    {
        string MajorVersion
        {
            get;
        }

        string MinorVersion
        {
            get;
        }

        string BuildVersion
        {
            get;
        }
    }
}
