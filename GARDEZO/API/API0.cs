using System;
using GARDEZO.API.Common;
using GARDEZO.API.V0;

namespace GARDEZO.API
{
	/// <summary>
	/// Both static fields are built when the class is first touched, so a connector with default
	/// logging exists before any call to Init.
	/// </summary>
	[Obsolete("GARDEZO.API.API0 is obsolete. Use GARDEZO.API.API1 instead!")]
	public static class API0
	{
		/// <summary>
		/// Connector for device communication
		/// </summary>
		public static API0DeviceConnector DeviceConnector = new API0DeviceConnector();
		/// <summary>
		/// Utilities
		/// </summary>
		public static Common.Utils Utils = new Common.Utils();
	}
}
