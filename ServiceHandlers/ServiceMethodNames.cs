namespace ServiceHandlers
{
    /// <summary>
    /// Collects the string names under which service handlers register. GetFieldbusNamesHandler,
    /// for example, passes GetFieldbusNames to its base constructor.
    /// </summary>
    public static class ServiceMethodNames
    {
        /// <summary>
        /// Changing any value here changes the name a handler registers under.
        /// </summary>
        public const string GetFieldbusNames = "getFieldbusNames";

        public const string ScanDevices = "scanDevices";

        public const string ConnectToDrive = "connectToDrive";

        /// <summary>
        /// The values are camelCase forms of the member names.
        /// </summary>
        public const string DownloadProject = "downloadProject";

        public const string UploadProject = "uploadProject";

        public const string GetFunctionCatalog = "getFunctionCatalog";

        public const string SaveFileDialog = "saveFileDialog";

        public const string OpenFileDialog = "openFileDialog";

        public const string SaveProjectToFile = "saveProjectToFile";

        public const string LoadProjectFile = "loadProjectFile";

        /// <summary>
        /// Each name is a const, so its value is copied into code that references it when that code
        /// is compiled.
        /// </summary>
        public const string ChangePassword = "changePassword";

        public const string GetMonitoringData = "getMonitoringData";

        public const string VerifyAndApprove = "verifyAndApprove";

        public const string DriveOnlineStatus = "driveOnlineStatus";

        public const string ValidateSystem = "validateSystem";

        public const string GetAvailableSerialPorts = "getAvailableSerialPorts";

        public const string ChangeLanguage = "changeLanguage";

        public const string GetUserSettings = "getUserSettings";

        public const string DisconnectDrive = "disconnectDrive";

        public const string AboutDialog = "aboutDialog";

        /// <summary>
        /// Paired with SaveProjectToFile as a separate name rather than a parameter.
        /// </summary>
        public const string SaveProjectToFileBinary = "saveProjectToFileBinary";

        /// <summary>
        /// Paired with UploadProject in the same way.
        /// </summary>
        public const string UploadProjectBinary = "uploadProjectBinary";

        public const string DefaultSaveDirectory = "defaultSaveDirectory";

        public const string ReadActivityLog = "readActivityLog";

        public const string PrintCommissioningReport = "printCommissioningReport";

        public const string GetDriveInfoForCommissioningReport = "getDriveInfoForCommissioningReport";

        public const string StartupFromFile = "startupFromFile";

        public const string SaveActivityLog = "saveActivityLog";

        public const string DisplayIncompatibleVersionInfoDialog = "displayIncompatibleVersionInfoDialog";

        /// <summary>
        /// This is the binary counterpart of DisplayIncompatibleVersionInfoDialog.
        /// </summary>
        public const string DisplayIncompatibleBinaryVersionInfoDialog = "displayIncompatibleBinaryVersionInfoDialog";

        public const string GetCommunicationParameters = "getCommunicationParameters";

        public const string NewFile = "newFile";

        public const string GetFaults = "getFaults";

        public const string ResetFaults = "resetFaults";

        public const string GetDriveOperatingStatus = "getDriveOperatingStatus";

        /// <summary>
        /// This is the last of the names listed in this class.
        /// </summary>
        public const string DriveControl = "driveControl";

    }
}
