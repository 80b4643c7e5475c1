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
