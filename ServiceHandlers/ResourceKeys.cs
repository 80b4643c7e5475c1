/*
 * Collects string keys for drive status, units, monitoring, modal dialogs, activity log, drive
 * information, errors, parameter groups, safety functions and fault records in one static class.
 * Every key is dot-separated upper-case text, and its first segment names its area, such as DRIVE,
 * ERROR or FAULTS. Most keys are compile-time constants. The parameter-group and safety-function
 * name keys are instead built by string.Format from private segment constants, following the
 * pattern PREFIX.SEGMENT.NAME. The class has no behaviour beyond holding these values.
 */
namespace ServiceHandlers
{
    internal static class ResourceKeys
    {
        /// <summary>
        /// ParametersPrefix, FunctionsPrefix and NameSuffix are the segments from which the
        /// composed keys further down are built. Because they are private, callers only ever see
        /// the finished keys.
        /// </summary>
        private const string ParametersPrefix = "PARAMETERS";
        private const string OptionsPrefix = "OPTIONS";
        private const string FunctionsPrefix = "FUNCTIONS";
        private const string NameSuffix = "NAME";
        /// <summary>
        /// Drive status keys. As const fields, their values are copied into calling code when it
        /// compiles, so a changed value reaches callers only once they are recompiled.
        /// </summary>
        internal const string DriveStatusConnecting = "DRIVE.STATUS.CONNECTING";
        internal const string DriveStatusReady = "DRIVE.STATUS.READY";
        internal const string DriveStatusNotReady = "DRIVE.STATUS.NOTREADY";
        internal const string DriveStatusActiveFault = "DRIVE.STATUS.ACTIVEFAULT";
        internal const string DriveStatusActiveAlarm = "DRIVE.STATUS.ACTIVEALARM";
        internal const string DriveStatusMotorRunning = "DRIVE.STATUS.MOTOR_RUNNING";
        internal const string UnitRpm = "UNIT.RPM";
        internal const string MonitoringIoStatusLow = "MONITORING.IO.STATUS_LOW";
        internal const string MonitoringIoStatusHigh = "MONITORING.IO.STATUS_HIGH";
        internal const string MonitoringIoStatusFault = "MONITORING.IO.STATUS_FAULT";
        /// <summary>
        /// Modal keys share the MODALS prefix; ModalVersion, declared further down, uses the same
        /// prefix.
        /// </summary>
        internal const string ModalWarningTitle = "MODALS.WARNING_TITLE";
        internal const string ModalToolAndVseVersions = "MODALS.TOOL_AND_VSE_VERSIONS";
        internal const string ModalContainerAndVseVersions = "MODALS.CONTAINER_AND_VSE_VERSIONS";
        internal const string ModalUpdateToolSuggestion = "MODALS.UPDATE_TOOL_SUGGESTION";
        internal const string ModalUpdateVseSuggestion = "MODALS.UPDATE_VSE_SUGGESTION";
        internal const string ModalRecreateParameterFileSuggestion = "MODALS.RECREATE_PARAMETER_FILE_SUGGESTION";
        internal const string FieldbusStatusNotInUse = "MONITORING.FIELDBUS.STATUS_NOTINUSE";
        internal const string FieldbusStatusFault = "MONITORING.FIELDBUS.STATUS_FAULT";
        internal const string FieldbusStatusCommFaultCrc = "MONITORING.FIELDBUS.STATUS_COMM_FAULT_CRC";
        internal const string FieldbusStatusCommFaultWatchdog = "MONITORING.FIELDBUS.STATUS_COMM_FAULT_WD";
        internal const string FieldbusStatusFail = "MONITORING.FIELDBUS.STATUS_FAIL";
        internal const string FieldbusStatusConnected = "MONITORING.FIELDBUS.STATUS_CONNECTED";
        internal const string FunctionStateIdle = "MONITORING.FUNCTIONSTATE.IDLE";
        /// <summary>
        /// Activity-log keys sit flat under ACTIVITY_LOG. The acknowledgement and reset entries
        /// come in DIN, PLC and DRIVE triples with matching suffixes.
        /// </summary>
        internal const string ActivityLogHeaderReached = "ACTIVITY_LOG.HEADER_REACHED";
        internal const string ActivityLogHeaderActive = "ACTIVITY_LOG.HEADER_ACTIVE";
        internal const string ActivityLogHeaderRequested = "ACTIVITY_LOG.HEADER_REQUESTED";
        internal const string ActivityLogFunction = "ACTIVITY_LOG.FUNCTION";
        internal const string ActivityLogActivityTime = "ACTIVITY_LOG.ACTIVITY_TIME";
        internal const string ActivityLogSignal = "ACTIVITY_LOG.SIGNAL";
        internal const string ActivityLogFaults = "ACTIVITY_LOG.FAULTS";
        internal const string ActivityLogHeaderIo = "ACTIVITY_LOG.HEADER_IO";
        internal const string ActivityLogHeaderExtra = "ACTIVITY_LOG.HEADER_EXTRA";
        internal const string ActivityLogAckDin = "ACTIVITY_LOG.ACK_DIN";
        internal const string ActivityLogAckPlc = "ACTIVITY_LOG.ACK_PLC";
        internal const string ActivityLogAckDrive = "ACTIVITY_LOG.ACK_DRIVE";
        internal const string ActivityLogResetDin = "ACTIVITY_LOG.RESET_DIN";
        internal const string ActivityLogResetPlc = "ACTIVITY_LOG.RESET_PLC";
        internal const string ActivityLogResetDrive = "ACTIVITY_LOG.RESET_DRIVE";
        internal const string ActivityLogPowerCycle = "ACTIVITY_LOG.POWERCYCLE";
        /// <summary>
        /// Drive information keys. The five slot-group keys differ only in the letter A to E, while
        /// DriveInfoSlotName is a single key not tied to any letter.
        /// </summary>
        internal const string DriveInfoDriveType = "DRIVEINFO.DRIVETYPE";
        internal const string DriveInfoFirmwarePackageName = "DRIVEINFO.FIRMWARE_PACKAGE_NAME";
        internal const string DriveInfoFirmwarePackageVersion = "DRIVEINFO.FIRMWARE_PACKAGE_VERSION";
        internal const string DriveInfoSerialNumber = "DRIVEINFO.SERIALNUMBER";
        internal const string DriveInfoDriveSerialNumber = "DRIVEINFO.DRIVESERIALNUMBER";
        internal const string DriveInfoControlSerialNumber = "DRIVEINFO.CONTROLSERIALNUMBER";
        internal const string DriveInfoApplicationName = "DRIVEINFO.APPLICATION_NAME";
        internal const string DriveInfoApplicationVersion = "DRIVEINFO.APPLICATION_VERSION";
        internal const string DriveInfoSlotAGroup = "DRIVEINFO.SLOTA_GROUP";
        internal const string DriveInfoSlotBGroup = "DRIVEINFO.SLOTB_GROUP";
        internal const string DriveInfoSlotCGroup = "DRIVEINFO.SLOTC_GROUP";
        internal const string DriveInfoSlotDGroup = "DRIVEINFO.SLOTD_GROUP";
        internal const string DriveInfoSlotEGroup = "DRIVEINFO.SLOTE_GROUP";
        internal const string DriveInfoSlotName = "DRIVEINFO.SLOT_NAME";
        internal const string DriveInfoSafetyOptionBoard = "DRIVEINFO.SAFETYOPTIONBOARD";
        internal const string DriveInfoUsedSafetyFunctions = "DRIVEINFO.USED_SAFETY_FUNCTIONS";
        /// <summary>
        /// Holds the same string as FieldbusStatusNotInUse, MONITORING.FIELDBUS.STATUS_NOTINUSE.
        /// Code using either name gets the identical key, and changing only one of them would make
        /// them differ.
        /// </summary>
        internal const string FieldbusStatusNotUsed = "MONITORING.FIELDBUS.STATUS_NOTINUSE";
        internal const string ParametersOptions = "PARAMETERS.OPTIONS";
        internal const string ModalVersion = "MODALS.VERSION";
        internal const string DriveName = "DRIVE.DRIVE_NAME";
        /// <summary>
        /// Error keys all start with ERROR., and the container-related group shares the
        /// ERROR.CONTAINER_ stem.
        /// </summary>
        internal const string ErrorInvalidPassword = "ERROR.INVALID_PASSWORD";
        internal const string ErrorConnectToDrive = "ERROR.CONNECT_TO_DRIVE";
        internal const string ErrorConnectNoSafetySupport = "ERROR.CONNECT_NO_SAFETY_SUPPORT";
        internal const string ErrorChangeAdminEPassword = "ERROR.CHANGE_ADMIN_EPASSWORD";
        internal const string ErrorChangeServiceEPassword = "ERROR.CHANGE_SERVICE_EPASSWORD";
        internal const string ErrorChangePassword = "ERROR.CHANGE_PASSWORD";
        internal const string ErrorDownloadProject = "ERROR.DOWNLOAD_PROJECT";
        internal const string ErrorUploadProjectWrite = "ERROR.UPLOAD_PROJECT_WRITE";
        internal const string ErrorUploadProjectConvert = "ERROR.UPLOAD_PROJECT_CONVERT";
        internal const string ErrorNoConnection = "ERROR.NO_CONNECTION";
        internal const string ErrorPrintingFailed = "ERROR.PRINTING_FAILED";
        internal const string ErrorValidationFailed = "ERROR.VALIDATION_FAILED";
        internal const string ErrorUploadSealedContainerFailed = "ERROR.UPLOAD_SEALED_CONTAINER_FAILED";
        internal const string ErrorReadMonitorDataFailed = "ERROR.READ_MONITORDATA_FAILED";
        internal const string ErrorLoadProjectFileFailed = "ERROR.LOADPROJECTFILE_FAILED";
        internal const string ErrorVerifyAndApproveFailed = "ERROR.VERIFYANDAPPROVE_FAILED";
        internal const string ErrorSaveProjectFileFailed = "ERROR.SAVEPROJECTFILE_FAILED";
        internal const string ErrorReadActivityLogFailed = "ERROR.READACTIVITYLOG_FAILED";
        internal const string ErrorSaveActivityLogFailed = "ERROR.SAVEACTIVITYLOG_FAILED";
        internal const string ErrorContainerUnknown = "ERROR.CONTAINER_UNKOWN";
        internal const string ErrorContainerNoError = "ERROR.CONTAINER_NO_ERROR";
        internal const string ErrorContainerGeneral = "ERROR.CONTAINER_GENERAL";
        internal const string ErrorContainerInvalid = "ERROR.CONTAINER_INVALID";
        internal const string ErrorContainerTimeout = "ERROR.CONTAINER_TIMEOUT";
        internal const string ErrorContainerNotSealed = "ERROR.CONTAINER_NOT_SEALED";
        internal const string ErrorCommReject = "ERROR.COMM_REJECT";
        internal const string ErrorReadFaultsFailed = "ERROR.READFAULTS_FAILED";
        internal const string ErrorResetFaultsFailed = "ERROR.RESETFAULTS_FAILED";
        internal const string ErrorControllingDrive = "ERROR.CONTROLLING_DRIVE";
        internal const string ErrorGettingOperatingStatus = "ERROR.GETTING_OPERATING_STATUS";
        
        /// <summary>
        /// Unlike the const keys above, this is a static field computed once during type
        /// initialisation, because string.Format and ToUpper are not compile-time constants. The
        /// middle segment is the string form of OptionIndex.Group4 in upper case. If OptionIndex is
        /// an enum, ToString gives the member name, so the result is PARAMETERS + . + GROUP4 + . +
        /// NAME, that is PARAMETERS.GROUP4.NAME.
        /// </summary>
        internal static string ParameterGroup4NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group4.ToString().ToUpper(),
            NameSuffix);

        /// <summary>
        /// Same pattern for Group5. Because the segment is derived at run time from
        /// OptionIndex.Group5 rather than written out, renaming that member (if OptionIndex is an
        /// enum) changes this key.
        /// </summary>
        internal static string ParameterGroup5NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group5.ToString().ToUpper(),
            NameSuffix);

        internal static string ParameterGroup6NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group6.ToString().ToUpper(),
            NameSuffix);

        internal static string ParameterGroup7NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group7.ToString().ToUpper(),
            NameSuffix);

        /// <summary>
        /// Group25 is declared before Group12. Each key depends only on constants and OptionIndex,
        /// never on another key here, so declaration order does not affect any value.
        /// </summary>
        internal static string ParameterGroup25NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group25.ToString().ToUpper(),
            NameSuffix);

        internal static string ParameterGroup12NameKey = string.Format(
            "{0}.{1}.{2}",
            ParametersPrefix,
            OptionIndex.Group12.ToString().ToUpper(),
            NameSuffix);

        /// <summary>
        /// Function name keys use a literal code as the middle segment, with no ToUpper applied, so
        /// the literal's case is used as written and this yields FUNCTIONS.STO.NAME. Like the group
        /// keys, it is a static field set at type initialisation rather than a const.
        /// </summary>
        internal static string SafeTorqueOffNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "STO",
            NameSuffix);

        internal static string SafeStopOneNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SS1",
            NameSuffix);

        internal static string SafeStopTwoNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SS2",
            NameSuffix);

        internal static string SafeQuickStopNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SQS",
            NameSuffix);

        internal static string SafeSpeedRangeNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SSR",
            NameSuffix);

        internal static string SafeLimitedSpeedNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SLS",
            NameSuffix);

        internal static string SafeDirectionNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SDI",
            NameSuffix);

        internal static string SafeAccelerationRangeNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SAR",
            NameSuffix);

        internal static string SafeSpeedMonitorNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SSM",
            NameSuffix);

        internal static string SafeMaximumSpeedNameKey = string.Format(
            "{0}.{1}.{2}",
            FunctionsPrefix,
            "SMS",
            NameSuffix);

        /// <summary>
        /// These unit keys are declared public, but the containing class is internal. They are
        /// therefore still reachable only inside the assembly, or where its internals are exposed
        /// to another one.
        /// </summary>
        public const string UnitPercentage = "UNIT.PERCENTAGE";
        public const string UnitVoltage = "UNIT.VOLTAGE";
        public const string UnitCurrent = "UNIT.CURRENT";
        public const string UnitFrequency = "UNIT.FREQUENCY";
        public const string UnitTemperature = "UNIT.TEMPERATURE";
        
        //Fault record translation
        internal const string FaultsRecorded = "FAULTS.RECORDED";
        /// <summary>
        /// The fault-record keys from here on are public const, while FaultsRecorded just above is
        /// internal. As with the units, the class's internal access limits all of them to assembly
        /// scope.
        /// </summary>
        public const string FaultsCode = "FAULTS.CODE";
        public const string FaultsFault = "FAULTS.FAULT";
        public const string FaultsType = "FAULTS.TYPE";
        public const string FaultsOperatingDays = "FAULTS.OPERATING_DAYS";
        public const string FaultsOperatingHours = "FAULTS.OPERATING_HOURS";
        public const string FaultsOutputFrequency = "FAULTS.OUTPUT_FREQUENCY";
        public const string FaultsMotorCurrent = "FAULTS.MOTOR_CURRENT";
        public const string FaultsMotorVoltage = "FAULTS.MOTOR_VOLTAGE";
        public const string FaultsMotorPower = "FAULTS.MOTOR_POWER";
        public const string FaultsMotorTorque = "FAULTS.MOTOR_TORQUE";
        public const string FaultsReady = "FAULTS.READY";
        public const string FaultsRun = "FAULTS.RUN";
        public const string FaultsDirection = "FAULTS.DIRECTION";
        public const string FaultsWarning = "FAULTS.WARNING";
        public const string FaultsAtReference = "FAULTS.AT_REFERENCE";
        public const string FaultsZeroSpeed = "FAULTS.ZERO_SPEED";
        public const string FaultsDcVoltage = "FAULTS.DC_VOLTAGE";
        /// <summary>
        /// FAULTS.UNIT_TEMPERATURE is a different key from the general UNIT.TEMPERATURE above,
        /// since every fault key sits under the FAULTS. prefix.
        /// </summary>
        public const string FaultsUnitTemperature = "FAULTS.UNIT_TEMPERATURE";
        public const string FaultsFaultNumber = "FAULTS.FAULT_NUMBER";
        public const string FaultsSourceText = "FAULTS.SOURCE_TEXT";
        public const string FaultsSource = "FAULTS.SOURCE";
        public const string FaultsSubcode = "FAULTS.SUBCODE";
        public const string FaultsModule = "FAULTS.MODULE";
        /// <summary>
        /// Last key of the fault block. FAULTS.MODULE and FAULTS.SUBMODULE, like FAULTS.SUBCODE,
        /// are flat under FAULTS rather than nested one level deeper.
        /// </summary>
        public const string FaultsSubmodule = "FAULTS.SUBMODULE";
    }
}
