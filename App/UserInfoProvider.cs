/*
 * Supplies logging switches, a cache path and a system language number through two interfaces. The
 * empty constructor assigns nothing, so every debug flag and UseDefaultLogger start false and
 * PermanentCachePath starts null. UseDefaultLogger is the only property with a public setter. The
 * other properties have private setters, so only this class can change them. GetSystemLanguage
 * reads no state and returns the same constant on every call.
 */
namespace App
{
    using GARDEZO.Core.Common.Info;

    /// <summary>
    /// Default <see cref="ILanguageNumberProvider"/> implementation.
    /// </summary>
    internal class UserInfoProvider : IUserInfoProvider, ILanguageNumberProvider
    {
        /// <summary>
        /// <see cref="IUserInfoProvider.CacheDebugLoggingEnabled"/>.
        /// </summary>
        private bool cCacheDebugLoggingEnabled;

        /// <summary>
        /// <see cref="IUserInfoProvider.ProtocolDebugLoggingEnabled"/>.
        /// </summary>
        private bool cProtocolDebugLoggingEnabled;

        /// <summary>
        /// <see cref="IUserInfoProvider.DataLinkDebugLoggingEnabled"/>.
        /// </summary>
        private bool cDataLinkDebugLoggingEnabled;

        /// <summary>
        /// <see cref="IUserInfoProvider.UseDefaultLogger"/>.
        /// </summary>
        private bool cUseDefaultLogger;

        /// <summary>
        /// <see cref="IUserInfoProvider.PermanentCachePath"/>.
        /// </summary>
        private string cPermanentCachePath;

        /// <summary>
        /// Create <see cref="UserInfoProvider"/>.
        /// </summary>
        public UserInfoProvider()
        {
        }

        /// <inheritdoc/>
        public short GetSystemLanguage()
        {
            // Fixed value that ignores every property, so callers get 100 on each call whatever
            // the logging settings hold.
            return 100;
        }

        /// <summary>
        /// <see cref="IUserInfoProvider.CacheDebugLoggingEnabled"/>.
        /// </summary>
        public bool CacheDebugLoggingEnabled
        {
            get
            {
                return this.cCacheDebugLoggingEnabled;
            }

            // Private, so code outside this class can read the cache logging flag but cannot
            // change it; it stays false unless this class sets it.
            private set
            {
                this.cCacheDebugLoggingEnabled = value;
            }
        }

        /// <summary>
        /// <see cref="IUserInfoProvider.ProtocolDebugLoggingEnabled"/>.
        /// </summary>
        public bool ProtocolDebugLoggingEnabled
        {
            get
            {
                return this.cProtocolDebugLoggingEnabled;
            }

            private set
            {
                this.cProtocolDebugLoggingEnabled = value;
            }
        }

        /// <summary>
        /// <see cref="IUserInfoProvider.DataLinkDebugLoggingEnabled"/>.
        /// </summary>
        public bool DataLinkDebugLoggingEnabled
        {
            get
            {
                return this.cDataLinkDebugLoggingEnabled;
            }

            private set
            {
                this.cDataLinkDebugLoggingEnabled = value;
            }
        }

        /// <summary>
        /// <see cref="IUserInfoProvider.UseDefaultLogger"/>.
        /// </summary>
        public bool UseDefaultLogger
        {
            get
            {
                return this.cUseDefaultLogger;
            }

            // Public, unlike the other setters, so any caller can switch this flag after
            // construction, and later reads see the new value.
            set
            {
                this.cUseDefaultLogger = value;
            }
        }

        /// <summary>
        /// <see cref="IUserInfoProvider.PermanentCachePath"/>.
        /// </summary>
        public string PermanentCachePath
        {
            get
            {
                // Holds null until assigned, because the constructor leaves the field untouched;
                // callers that build file paths from it must handle null.
                return this.cPermanentCachePath;
            }

            private set
            {
                this.cPermanentCachePath = value;
            }
        }
    }
}
