using GARDEZO.API.Common;
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Platform;

namespace GARDEZO.API
{
	/// <summary>
	/// Call Init before use when a custom logger, user info provider or platform is wanted;
	/// otherwise the defaults made by the connector constructor apply.
	/// </summary>
	public static class API1
	{
		/// <summary>
		/// Connector for device communication
		/// </summary>
		public static APIDeviceConnector DeviceConnector = new APIDeviceConnector();
		/// <summary>
		/// Utilities
		/// </summary>
		public static Common.Utils Utils = new Common.Utils();

        /// <summary>
        /// Inits the API
        /// </summary>
        /// <param name="loggerFactory">The loggerfactory that should be used</param>
        /// <param name="userInfoProvider">The provider of user information to identify user location</param>
	    /// <param name="platform"></param>
	    public static void Init(ILoggerFactory loggerFactory = null, IUserInfoProvider userInfoProvider = null, IPlatform platform = null)
        {
            // Connector and utilities are given the same settings so both log and identify the
            // user alike.
            DeviceConnector.Init(loggerFactory, userInfoProvider, platform);
            Utils.Initialize(loggerFactory, userInfoProvider, platform);
        }
    }
}
