namespace GARDEZO.API.Common
{
    /// <summary>
    /// Names of the API's loggers.
    /// </summary>
    internal static class LogKeywords
    {
        internal const string API = "API";
    }
}
