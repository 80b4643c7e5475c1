using System;
using GARDEZO.Core.Safety;

namespace App
{
	public static class ConfigurationFacade
	{
		/// <summary>
		/// This factory method creates a new instance of the configuration data class.
		/// </summary>
		public static IConfigurationDataContainer CreateConfigurationContainer(byte[] testFileContent = null, bool overwriteFile = false, int customerVersionTable = 0)
		{
			return BoardSafetyService.NewContainer(testFileContent, overwriteFile, customerVersionTable);
		}

		/// <summary>
		/// Reports the BoardSafetyService API version, not this class's own assembly version.
		/// </summary>
		public static Version AssemblyVersion
		{
			get { return BoardSafetyService.ApiVersion; }
		}
	}
}
