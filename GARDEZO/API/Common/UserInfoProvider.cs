/*
 * Holds per-user settings in plain fields behind properties: a language number, three
 * debug-logging switches, a choice of default logger and a cache path. It serves both as the
 * user-info source and as the language-number provider.
 */
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Safety;

namespace GARDEZO.API.Common {
    public class UserInfoProvider : IUserInfoProvider, ILanguageNumberProvider {
        /// <summary>
        /// Language starts at 100 and protocol logging and the default logger are off; the cache
        /// and data-link switches are not set here, so they keep the bool default false.
        /// </summary>
        public UserInfoProvider() {
        	this.ProtocolDebugLoggingEnabled = false;
        	this.LanguageNumber = 100;
        	this.UseDefaultLogger = false;
        }
        
        private short _languageNumber;
        public short LanguageNumber {
        	get {
        		return _languageNumber;
        	}
        	set {
        		_languageNumber = value;
        	}
        }
        
        /// <summary>
        /// Returns the same value as LanguageNumber, so assigning that property changes what
        /// language-number callers receive.
        /// </summary>
        public short GetSystemLanguage() {
        	return LanguageNumber;
        }
        
        private bool _cacheDebugLoggingEnabled;
        public bool CacheDebugLoggingEnabled {
        	get {
        		return _cacheDebugLoggingEnabled;
        	}
        	set {
        		_cacheDebugLoggingEnabled = value;
        	}
        }
        
        private bool _protocolDebugLoggingEnabled;
        public bool ProtocolDebugLoggingEnabled {
        	get {
        		return _protocolDebugLoggingEnabled;
        	}
        	set {
        		_protocolDebugLoggingEnabled = value;
        	}
        }
        
        private bool _dataLinkDebugLoggingEnabled;
        public bool DataLinkDebugLoggingEnabled {
        	get {
        		return _dataLinkDebugLoggingEnabled;
        	}
        	set {
        		_dataLinkDebugLoggingEnabled = value;
        	}
        }
        
        private bool _useDefaultLogger;
        /// <summary>
        /// When true, Utils.Initialize uses a console logger and ignores any logger factory it is
        /// given.
        /// </summary>
        public bool UseDefaultLogger {
        	get {
        		return _useDefaultLogger;
        	}
        	set {
        		_useDefaultLogger = value;
        	}
        }
        
        private string _permanentCachePath;
        public string PermanentCachePath {
        	get {
        		return _permanentCachePath;
        	}
            private set {
                _permanentCachePath = value;
            }
        }
    }
}
