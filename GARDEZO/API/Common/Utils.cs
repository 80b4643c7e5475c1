using System;
using System.IO;
using System.Linq;

using App;
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Safety;

namespace GARDEZO.API.Common {
    public class Utils {
        #region Protected Attributes
        
        private ILogger _logger;
        private IPlatform _platform;
        
        /// <summary>
        /// Starts with a NullLogger and DefaultPlatform, so log output is discarded until
        /// Initialize is called again with a factory or user info.
        /// </summary>
        public Utils() {
            Initialize(null, null, null);
        }
        
        #endregion
        #region Protected Methods
        
        /// <summary>
        /// UseDefaultLogger takes priority: when it is set, loggerFactory is ignored and a
        /// ConsoleLogger is used. Each null argument falls back to a default, so _logger and
        /// _platform are never null afterwards.
        /// </summary>
        internal void Initialize(ILoggerFactory loggerFactory = null, IUserInfoProvider userInfo = null, IPlatform platform = null) {
            if (userInfo != null && userInfo.UseDefaultLogger) {
                _logger = new ConsoleLogger(false);
            } else {
                _logger = (loggerFactory != null) ?
                    (loggerFactory.Create(LogKeywords.API, true))
                    : (new NullLogger());
            }
        	
            _platform = (platform != null) ?
                (platform) : (new DefaultPlatform());
        }

        /// <summary>
        /// Creates a ConfigurationContainer with the specified configuration data and optionally initializes it with default values.
        /// </summary>
        /// <param name="data">Configuration data as byte array</param>
        /// <param name="initDefaults">Specifies whether the container should be initialized with default values or with the given data (default)</param>
        /// <returns>Initialized ConfigurationContainer</returns>
		public IConfigurationDataContainer CreateConfigurationContainer(byte[] data = null, bool initDefaults = false, int offset = 0) {
			return ConfigurationFacade.CreateConfigurationContainer(data, initDefaults, offset);
		}

        /// <summary>
        /// Returns the version for the configuration container.
        /// </summary>
        /// <returns> version of configuration container </returns>
		public Version DefaultContainVersion {
			get { return ConfigurationFacade.AssemblyVersion; }
		}

        /// <summary>
        /// Function used to parse parameter file and return the extracted parameters as
        /// ParameterBackup object which can be applied to drive manually.
        /// </summary>
        /// <param name="filename">parameter file to be parsed</param>
        /// <param name="TalsatorArchive">optional archive used while parsing</param>
        /// <returns>Backup-Object containing parameters extracted from file</returns>
        public ParameterBackup ConvertParameterFile(String filename, IArchive TalsatorArchive = null)
        {
            _logger.DebugWithFormat("Parsing parameter file {0}", filename);
            // Path.GetExtension keeps the leading dot and gives an empty string for a name without
            // one. ToLower makes the match below case-insensitive.
            string extention = Path.GetExtension(filename);
            _logger.DebugWithFormat("Parsing parameter file with extension {0}", extention);
            if (extention != null && extention.ToLower() == ParameterBackup.FULL_FILEEXTENTION)
            {
                var v = new ParameterParser(_platform.DatabaseConnections, this._logger);
                return v.GatherParameters(filename, TalsatorArchive);
            }

            if (extention != null && extention.ToLower() == ParameterFileBinary.BINARYFILE_EXTENTION)
            {
                // Binary files are read through a zip archive factory; a passed-in archive is not
                // used on this path.
                var i = new ParameterFileParser(new ZipArchiveFactory(_platform.Files, this._logger), this._logger);
                return i.GatherParameters(filename, null);
            }

            // Reached for an empty extension or any unrecognised one; the message carries the
            // extension as found.
            throw new NotImplementedException("Unknown file extension used: " + extention);
        }
        #endregion
    }
}
