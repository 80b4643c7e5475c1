namespace GARDEZO.Core.Common.Info
{
    /// <summary>
    /// Should be implemented by the host application (e.g. VACPRO) and provides inforamtion from/about the user environment.
    /// </summary>
    public interface IUserInfoProvider : ILanguageNumberProvider
    {
        /// <summary>
        /// Determines whether debug logging is enabled or not.
        /// </summary>
        bool CacheDebugLoggingEnabled { get; }

        /// <summary>
        /// Determines whether debug logging is enabled or not.
        /// </summary>
        bool ProtocolDebugLoggingEnabled { get; }

        /// <summary>
        /// Determines whether debug logging is enabled or not.
        /// </summary>
        bool DataLinkDebugLoggingEnabled { get; }
        
        /// <summary>
        /// Determines whether use default logger loging is enabled or not.
        /// Stroes the last state to a settings file and restores the setting on next application start.
        /// </summary>
        bool UseDefaultLogger { get; set; }

        /// <summary>
        /// Gets the permanent cache path.
        /// </summary>
        string PermanentCachePath { get; }
    }
}
