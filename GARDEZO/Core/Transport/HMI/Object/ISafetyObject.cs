namespace GARDEZO.Core.Transport.HMI.Object
{
    /// <summary>
    /// Status values reported through the short status outputs of ISafetyObject; the codes are not
    /// contiguous.
    /// </summary>
    public enum SafetyObjectStatusCode
    {
        Ok = 0x00,
        Misc = 0xCD,
        Timeout = 0xCE,
        PrmNoSccs = 0xE1,
        InvalidParamContainer = 0xEA,
        Xor = 0xEC,
        NoVseBoard = 0xA3,
        CommunicationRject = 0xA1
    }

    /// <summary>
    /// Sequences run Start, transfer, then End; parameter containers end with a CRC segment and a
    /// CRC check request.
    /// </summary>
    public interface ISafetyObject
    {
        /// <summary>
        ///     Open connection.
        /// </summary>
        /// <param name="status">SafetyObjectStatusCode</param>
        /// <param name="handle">Reserved</param>
        bool OpenConnection(out short status, out byte handle);

        /// <summary>
        ///     Close connection.
        /// </summary>
        /// <param name="handle">NX_SAFETY_OBJECT_HANDLE index (currently reserved)</param>
        /// <param name="status">SafetyObjectStatusCode</param>
        bool CloseConnection(byte handle, out short status);

        /// <summary>
        ///     Start parameter container transmission.
        /// </summary>
        bool StartParameterization(byte handle, out short status);

        /// <summary>
        ///     End parameter container transmission and start setting step.
        /// </summary>
        bool EndParameterization(byte handle, out short status);

        /// <summary>
        ///     Start change safety password containers transmission.
        /// </summary>
        bool StartPasswordChange(byte handle, out short status);

        /// <summary>
        /// Must succeed before ChangePassword, which depends on this verification.
        /// </summary>
        bool PasswordVerification(byte handle, byte[] hash, out byte result, out short status);

        /// <summary>
        ///     Starts SIL2 safety password change. Requires PasswordVerification command before using.
        /// </summary>
        bool ChangePassword(byte handle, byte user, byte[] hash, out short status);

        /// <summary>
        ///     End the change password process.
        /// </summary>
        bool EndPasswordChange(byte handle, out short status);

        /// <summary>
        ///     Transfer container segment from client to server.
        /// </summary>
        bool TransferContainerSegment(byte handle, byte segmentNumber, byte[] segment, out short status);

        /// <summary>
        ///     Transfer CRC segment from client to server.
        /// </summary>
        bool TransferCrcSegment(byte handle, byte[] crcSegment, out short status);

        /// <summary>
        ///     Get CRC check result from server.
        /// </summary>
        bool RequestCrcCheckResult(byte handle, out byte[] errorInfo, out short status);

        /// <summary>
        ///     Requests verification container and acknowledge the previous segment from the server.
        /// </summary>
        bool RequestVerificationContainerAndAckPrevious(byte handle, byte segmentNumber, out byte[] segment,
            out bool isCrc, out short status);

        /// <summary>
        ///     Request sealed (default-) container and acknowledge the previous segment from the server.
        ///     When the pvs variable is transmitted through io-board.
        /// </summary>
        bool RequestSealedContainerAndAckPrevious(byte handle, byte segmentNumber, bool fromControl, out byte[] segment,
            out bool isCrc, out short status);

        /// <summary>
        ///     Start updating sealed container to vse.
        /// </summary>
        bool StartSendingSealedContainer(byte handle, out short status);

        /// <summary>
        ///     Finish updating sealed container to vse.
        /// </summary>
        bool EndSendingSealedContainer(byte handle, out short status);

        /// <summary>
        ///     Request stopping to vse to allow changes in startup containers.
        /// </summary>
        bool RequestSealingOfContainer(byte handle, out short status);

        /// <summary>
        ///     Requests vse to initial- parameterization (idle) state after startup container change is done.
        ///     Container must be sealed first with function mentioned above.
        /// </summary>
        bool RequestVseToIdleState(byte handle, out short status);

        /// <summary>
        ///     Read version information from the VSE board.
        /// </summary>
        bool ReadVersionInfo(byte handle, out byte[] info, out short status);

        /// <summary>
        ///     Read safety information from the VSE board.
        /// </summary>
        bool ReadSafetyInfo(byte handle, out byte[] info, out short status);

        /// <summary>
        ///     Read current state of the VSE board. This function can be used periodically.
        /// </summary>
        bool ReadSafetyState(byte handle, out byte vseStatus, out short status);

        /// <summary>
        ///     Read current runtime monitoring data. This function can be used periodically.
        /// </summary>
        bool ReadRuntimeMonitoringData(byte handle, out byte[] data, out short status);

        /// <summary>
        ///     Read activity log entry.
        /// </summary>
        bool ReadActivityLogEntry(byte handle, byte index, out byte[] input, out short status);

        /// <summary>
        ///     Read activity log mask.
        /// </summary>
        bool ReadActivityLogMask(byte handle, out byte[] input, out short status);

        /// <summary>
        ///     Write activity log mask.
        /// </summary>
        bool WriteActivityLogMask(byte handle, byte[] output, out byte[] input, out short status);
    }
}
