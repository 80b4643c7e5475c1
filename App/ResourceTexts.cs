namespace App
{
    /// <summary>
    /// Log texts of the safety service.
    /// </summary>
    internal static class Ap_Local
    {
        internal const string strDefaultSafetyServiceConnectionOpenSuccess = "Safety service connection opened.";

        internal const string strDefaultSafetyServiceConnectionOpenFailed = "Safety service connection could not be opened.";

        internal const string strDefaultSafetyServiceConnectionCloseSuccess = "Safety service connection closed.";

        internal const string strDefaultSafetyServiceConnectionCloseFailed = "Safety service connection could not be closed.";

        internal const string strDefaultSafetyServiceConnectionCloseError = "Error while closing the safety service connection.";
    }

    /// <summary>
    /// Messages of the safety-board and FC parameter protocols.
    /// </summary>
    internal static class Messages
    {
        internal const string SEGMENT_STATE_NOT_IMPLEMENTED = "Segment state {0} is not implemented.";

        internal const string SAFETY_DEVICE_SEND_RECV = "Safety device {0}: state 0x{1}, direction {2} (0x{3}).";

        internal const string STR_SAFETY_ERROR_CODE_CHALLENGE_VERIFICATION_FAILED = "Challenge verification failed";

        internal const string STR_SAFETY_ERROR_CODE_PASSWORD_VERIFICATION_FAILED = "Password verification failed";

        internal const string STR_SAFETY_ERROR_CODE_SAFDATA_CRC_CHECK_FAILED = "Safety data CRC check failed";

        internal const string STR_SAFETY_ERROR_CODE_SAFDATA_SEQ_CHECK_FAILED = "Safety data sequence check failed";

        internal const string STR_SAFETY_ERROR_CODE_UNKNOWN_ERROR = "Unknown error";

        internal const string RESULT_UNKNOWN = "Unknown result 0x";

        internal const string INVALID_RESULT = "{0} returned an invalid result: {1}, {2}.";

        internal const string X_Datatype_Not_Implemented_Message = "Data type {0} is not implemented.";

        internal const string Datatype_Not_Implemented = "Data type {0} is not implemented.";

        internal const string Failure_ParameterNumber_X_Datatype_X = "Failure on parameter {0} with data type {1}.";

        internal const string Datatype_Read = "Data type read: ";

        internal const string IN_ParameterNumber = " in parameter ";
    }

    /// <summary>
    /// Texts of the platform and datalogger services.
    /// </summary>
    internal static class Resources
    {
        internal const string SR_CORE_PLATFORM_0010 = "UdpReceiver";

        internal const string SR_CORE_PLATFORM_0032 = "UDP receive failed.";

        internal const string DataloggerNotSupportTypeExceptionMsg = "Datalogger type {0} is not supported";

        internal const string ValueNotSupported = "This value is not supported.";
    }

    /// <summary>
    /// Exception texts of the data elements.
    /// </summary>
    internal static class Texts
    {
        internal const string ExNodeCreationFailed = "The node could not be created: an argument is null.";

        internal const string ExConfigVarNotFound = "Configuration variable '{0}' not found.";

        internal const string ExMetaDataNativeRecodedNotAvailable = "The datalogger metadata could not be read: {0}";
    }

    /// <summary>
    /// Log texts of the datalogger adapter.
    /// </summary>
    internal static class Resource
    {
        internal const string InvalidStatusPollIntervalval = "Invalid status poll interval {0}: it must lie between {1} and {2} ms.";

        internal const string DataloggerV1Datalogger11serialnumberconnectionwithhandleisalive = "Datalogger {0}: keep-alive on connection {1} failed: {2}";

        internal const string DataloggerV1Datalogger11serialnumberopenconnectionwithreturnvaluefaileddue = "Datalogger {0}: opening the connection failed ({1}).";

        internal const string DataloggerV1Datalogger11serialnumberopenconnectionwithreturnvalueuncontrolleddatalogger = "Datalogger {0}: opening the connection found the datalogger uncontrolled ({1}).";

        internal const string DataloggerV1Datalogger11serialnumberconnectionwithreturnvalueinvalid = "Datalogger {0}: the connection returned an invalid value ({1}).";

        internal const string V300Datalogger11serialnumberconnectionwithhandleisdisconnectedreturnvalue = "Datalogger {0}: connection {1} is disconnected ({2}).";

        internal const string V300Datalogger11serialnumberconnectionwithhandleisclosedwith = "Datalogger {0}: connection {1} is closed ({2}).";

        internal const string V300Datalogger11serialnumberconnectionwithhandleistimeout = "Datalogger {0}: connection {1} timed out ({2}).";

        internal const string V300Datalogger11serialnumberconnectionwithhandleisclosedwithinvalid = "Datalogger {0}: connection {1} is closed with an invalid value ({2}).";

        internal const string V300datalogger11serialnumberprotocolversionmajorminor = "Datalogger {0}: protocol version {1}.{2}.";

        internal const string V300DataloggerClosedByException = "Datalogger closed by an exception.";

        internal const string V300datalogger11serialnumberopenconnectionwithhandleunabletoupload = "Datalogger {0}: connection {1} could not upload {2}.";

        internal const string V300datalogger11serialnumberconnectionwithhandlecanthandleconfigfiledirectly = "Datalogger {0}: connection {1} cannot handle the configuration file directly.";

        internal const string V300datalogger11serialnumberopenconnectionwithhandleunabletodownload = "Datalogger {0}: connection {1} could not download {2}.";

        internal const string V300datalogger11serialnumber04d_log_settings = "{0:D4}_log_settings";

        internal const string V300datalogger11serialnumber04d_log_metadata = "{0:D4}_log_metadata";
    }
}

namespace App.Properties
{
    /// <summary>
    /// Exception texts of the composite variables.
    /// </summary>
    internal static class Resources
    {
        internal const string STR_STRUCTS_DO_NOT_SUPPORT_UNFORMATTED_VALUE_ACCESS = "Structures do not support unformatted value access.";

        internal const string STR_ARGUMENT_EXCEPTION_FOR_INDEX = "The index must not be negative.";

        internal const string STR_UNIT_FUNCTION_NOT_IMPLEMENTED = "The unit function is not implemented.";

        internal const string STR_OPERAND_M_IS_REQUIRED = "Operand M is required.";
    }
}
