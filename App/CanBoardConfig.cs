/*
 * Writes INI files that describe a CAN adapter to a driver: one maps every device number to the
 * adapter handle, and the other records the adapter's baudrate and handle. Both build their path
 * with GetcompleteFilepath, which deletes any existing file first, so each call starts a fresh
 * file.
 */
using System;
using GARDEZO.Core.Transport.HMI.CAN;

namespace App
{
    internal static class CanBoardConfig
    {
        #region Fields

        /// <summary>
        /// Loop bound for BuildHandleFile: i runs from 0 to 254, so 255 entries are written and
        /// device number 255 itself gets none.
        /// </summary>
        internal const uint MaxDeviceNr = 255;

        internal const string RouteTableName = "RouteTable";

        private const string ROUTINGFILENAME = "RouteTable.ini";
        private const string BOARDINFOFILENAME = "CanBoardInfo.ini";
        private const string BAUDRATE = "Baudrate";
        private const string HANDLE = "Handle";
        private const string DEVICENR = "DeviceNr";

        #endregion

        #region Methods

        private static string GetcompleteFilepath(string driver, string fileToSaveTo)
        {
            // Path.Combine throws if the environment variable is unset, because
            // GetEnvironmentVariable then returns null.
            var iniFile = System.IO.Path.Combine(Environment.GetEnvironmentVariable(EncodedStrings.DecodeString(35805)), driver + EncodedStrings.DecodeString(35814) + fileToSaveTo);
            if (System.IO.File.Exists(iniFile))
            {
                System.IO.File.Delete(iniFile);
            }
            return iniFile;
        }

        internal static string BuildHandleFile(ICanAdapter canAdapter, string driver)
        {
            IniFile2 customInifile = new IniFile2(GetcompleteFilepath(driver, EncodedStrings.DecodeString(35817)));
            for (int i = 0; i < MaxDeviceNr; i++)
            {
                customInifile.WriteValue(EncodedStrings.DecodeString(34777), i.ToString(), canAdapter.Handle.ToString());
            }
            return customInifile.FilePath;
        }

        internal static string BuildBoardInfoFile(ICanAdapter canAdapter, string driver, uint baudrate)
        {
            IniFile2 customInifile = new IniFile2(GetcompleteFilepath(driver, EncodedStrings.DecodeString(35846)));
            // These values go into a section named after the adapter, with the baudrate and the
            // handle written as decimal text.
            customInifile.WriteValue(canAdapter.Name, EncodedStrings.DecodeString(35879), baudrate.ToString());
            customInifile.WriteValue(canAdapter.Name, EncodedStrings.DecodeString(35896), canAdapter.Handle.ToString());
            customInifile.WriteValue(canAdapter.Name, EncodedStrings.DecodeString(35909), EncodedStrings.DecodeString(679));
            return customInifile.FilePath;
        }
        #endregion
    }
}
