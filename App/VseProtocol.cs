using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    /// <summary>
    /// SafetyDevice communication class
    /// </summary>
    public class VseProtocol : ProtocolCommandBase, ISafetyObject
    {
        #region ISafetyObject Members

        /// <summary>
        /// direction of a safety message
        /// </summary>
        private enum Direction
        {
            /// <summary>
            /// message to the control
            /// </summary>
            ToControl = 0,
            /// <summary>
            /// message from the control
            /// </summary>
            FromControl = 1,
            /// <summary>
            /// message to the vse
            /// </summary>
            ToVse = 10,
            /// <summary>
            /// message from the vse
            /// </summary>
            FromVse = 11
        };

        /// <summary>
        /// kind of access used to send a message
        /// </summary>
        private enum AccessMode
        {
            /// <summary>
            /// request with answer
            /// </summary>
            Read = 0,
            /// <summary>
            /// write with confirmation
            /// </summary>
            Write = 1,
            /// <summary>
            /// write without evaluating an answer
            /// </summary>
            WriteWithResponse = 2
        }

        /// <summary>
        /// command states sent to the device
        /// </summary>
        private enum CommandCode
        {
            /// <summary>
            /// States 1..78 number the data segments sent to the device, and 79 marks a CRC
            /// segment.
            /// </summary>
            FirstSegment = 1,
            MaxSegment = 78,
            CrcSegment = 79,
            /// <summary>
            /// States 81..158 request segments 2..79 and acknowledge the one before.
            /// </summary>
            FirstResponse = 81,
            LastResponse = 158,
            AckRecord = 159,
            ConnectOpen = 174,
            ConnectClose = 175,
            SafetyInfoRead = 192,
            VersionRead = 193,
            RuntimeDataRead = 194,
            SafetyStateRead = 195,
            VseStatusRead = 196,
            PasswordChangeEnd = 215,
            PasswordChange = 217,
            PasswordChangeStart = 219,
            SealedContainerEnd = 221,
            SealingStart = 223,
            ActivityLogEntry = 232,
            ActivityLogMaskWrite = 233,
            ActivityLogMaskRead = 234,
            CrcCheckReport = 240,
            ContainerSegment = 242,
            ContainerEnd = 243,
            ContainerSegmentAck = 244,
            VerificationSegment = 246,
            SafetyStateRequest = 248,
            PasswordVerify = 249,
            SealRequest = 252,
            IdleRequest = 254
        }

        /// <summary>
        /// result states returned by the device
        /// </summary>
        private enum ResultCode
        {
            /// <summary>
            /// None (0) is also the status reported for sends that wait for no answer.
            /// </summary>
            None = 0,
            Ok = 1,
            CrcAck = 79,
            FirstSegmentAck = 81,
            RecordAck = 159,
            SealAck = 214,
            PasswordChangeEndAck = 216,
            PasswordAck = 218,
            PasswordChangeAck = 220,
            SealingAck = 222,
            ActivityLogAck = 231,
            ActivityMaskAck = 233,
            ContainerAck = 241,
            ContainerSegmentOk = 242,
            SafetyAck = 245,
            VerificationAck = 247,
            VerificationResult = 250,
            CrcCheckAck = 251,
            IdleAck = 253
        }

        /// <summary>
        /// This is the minimum delay passed to the protocol when waiting for the sealing
        /// confirmation.
        /// </summary>
        private const int DelaySealContainer = 8000;

        // Message names used in the protocol log.
        private const string CmdStartParameterization = "StartParameterization";
        private const string CmdOpenConnection = "OpenConnection";
        private const string CmdCloseConnection = "CloseConnection";
        private const string CmdEndParameterization = "EndParameterization";
        private const string CmdStartPasswordChange = "StartPasswordChange";
        private const string CmdPasswordVerification = "PasswordVerification";
        private const string CmdChangePassword = "ChangePassword";
        private const string CmdEndPasswordChange = "EndPasswordChange";
        private const string CmdTransferContainerSegment = "TransferContainerSegment";
        private const string CmdTransferCrcSegment = "TransferCrcSegment";
        private const string CmdRequestCrcCheckResult = "RequestCrcCheckResult";
        private const string CmdRequestSealedContainerAndAckPrevious = "RequestSealedContainerAndAckPrevious";
        private const string CmdStartSendingSealedContainer = "StartSendingSealedContainer";
        private const string CmdEndSendingSealedContainer = "EndSendingSealedContainer";
        private const string CmdRequestSealingOfContainer = "RequestSealingOfContainer";
        private const string CmdRequestVseToIdleState = "RequestVseToIdleState";
        private const string CmdReadVersionInfo = "ReadVersionInfo";
        private const string CmdReadSafetyInfo = "ReadSafetyInfo";
        private const string CmdReadSafetyState = "ReadSafetyState";
        private const string CmdReadRuntimeMonitoringData = "ReadRuntimeMonitoringData";
        private const string CmdReadActivityLogEntry = "ReadActivityLogEntry";
        private const string CmdReadActivityLogMask = "ReadActivityLogMask";
        private const string CmdWriteActivityLogMask = "WriteActivityLogMask";

        /// <summary>
        /// Initializes a new instance of the <see cref="VseProtocol"/> class.
        /// </summary>
        public VseProtocol(ISyncDeviceProtocol protocol, ILogger logger, bool sendRealtimeMessagesContinuously = false) : base(protocol, logger, sendRealtimeMessagesContinuously)
        {
        }

        /// <summary>
        /// DI_CMD_START_PARAMETERIZATION command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode.</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool StartParameterization(byte handle, out short status)
        {
            return SendRecvMessage(CmdStartParameterization, handle, Direction.ToVse, (short)CommandCode.IdleRequest,
                AccessMode.Read, out status);
        }

        /// <summary>
        /// DI_CMD_OPEN_CONNECTION command.
        /// </summary>
        /// <param name="status">statuscode.</param>
        /// <param name="handle">handle.</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool OpenConnection(out short status, out byte handle)
        {
            handle = 0;
            byte[] input;
            // Handle 0 is sent because no connection handle exists yet. The new handle is the
            // first payload byte of the answer.
            if (!SendRecvMessage(CmdOpenConnection, 0, Direction.ToControl, (short)CommandCode.ConnectOpen,
                AccessMode.Read, out status, out input))
            {
                return false;
            }

            // This is only reached after a matched answer. It needs at least one payload byte.
            handle = input[0];
            return true;
        }

        /// <summary>
        /// DI_CMD_CLOSE_CONNECTION command.
        /// </summary>
        /// <param name="status">statuscode.</param>
        /// <param name="handle">handle.</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool CloseConnection(byte handle, out short status)
        {
            // The handle is sent twice: once in the header byte and once as the payload.
            return SendRecvMessage(CmdCloseConnection, handle, Direction.ToControl, (short)CommandCode.ConnectClose,
                AccessMode.Write, out status, new[] { handle });
        }   

        /// <summary>
        /// DI_CMD_END_PARAMETERIZATION command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode.</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool EndParameterization(byte handle, out short status)
        {
            return SendRecvMessage(CmdEndParameterization, handle, Direction.ToVse, (short)CommandCode.ContainerEnd,
                AccessMode.Write, out status);
        }

        /// <summary>
        /// DI_CMD_START_PASSWORD_CHANGE command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool StartPasswordChange(byte handle, out short status)
        {
            return SendRecvMessage(CmdStartPasswordChange, handle, Direction.ToVse, (short)CommandCode.PasswordChangeStart,
                AccessMode.Write, out status);
        }

        /// <summary>
        /// DI_CMD_PASSWORD_VERIFICATION command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="result">1 if verified, else 0.</param>
        /// <param name="status">statuscode</param>
        /// <param name="hash">testword</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool PasswordVerification(byte handle, byte[] hash, out byte result, out short status)
        {
            result = 0;
            byte[] input;
            if (!SendRecvMessage(CmdPasswordVerification, handle, Direction.ToVse, (short)CommandCode.PasswordVerify,
                AccessMode.Read, out status, out input, hash))
            {
                return false;
            }

            // This is the verification byte from the answer. It is 1 if verified, else 0.
            result = input[0];
            return true;
        }

        /// <summary>
        /// DI_CMD_CHANGE_PASSWORD command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="hash">password or userrole hash.</param>
        /// <param name="user">userid </param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool ChangePassword(byte handle, byte user, byte[] hash, out short status)
        {
            // The payload is one user byte followed by a 16-byte hash. A longer hash makes CopyTo
            // throw. A shorter hash leaves the remaining bytes zero. A null hash throws before
            // anything is sent.
            byte[] payload = new byte[1 + 16];
            payload[0] = user;
            hash.CopyTo(payload, 1);
            return SendRecvMessage(CmdChangePassword, handle, Direction.ToVse, (short)CommandCode.PasswordChange,
                AccessMode.Write, out status, payload);
        }
     
        /// <summary>
        /// DI_CMD_END_PASSWORD_CHANGED command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode.</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool EndPasswordChange(byte handle, out short status)
        {
            return SendRecvMessage(CmdEndPasswordChange, handle, Direction.ToVse, (short)CommandCode.PasswordChangeEnd,
                AccessMode.Write, out status);
        }


        /// <summary>
        /// DI_CMD_TRANSFER_CONTAINER_SEGMENT command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="segment">segment data</param>
        /// <param name="segmentNumber">if a container is too big to be transmitted in one segment, it's split in several segments, which are
        /// numbered starting from 1</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool TransferContainerSegment(byte handle, Byte segmentNumber, byte[] segment, out short status)
        {
            // segmentNumber counts from 1 and maps directly to the states 1..78. For example,
            // segment 1 sends state 1, and segment 78 sends MaxSegment.
            return SendRecvMessage(CmdTransferContainerSegment, handle, Direction.ToVse,
                (short)((short)CommandCode.FirstSegment + (segmentNumber - 1)),
                AccessMode.Read, out status, segment);
        }

        /// <summary>
        /// DI_CMD_TRANSFER_CRC_SEGMENT command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="crcSegment">crcSegment</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool TransferCrcSegment(byte handle, byte[] crcSegment, out short status)
        {
            if (!SendRecvMessage(CmdTransferCrcSegment, handle, Direction.ToVse, (short)CommandCode.CrcSegment,
                AccessMode.Read, out status, crcSegment))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// DI_CMD_REQUEST_CRC_CHECK_RESULT command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="errorInfo">error info</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool RequestCrcCheckResult(byte handle, out byte[] errorInfo, out short status)
        {
            if (!SendRecvMessage(CmdRequestCrcCheckResult, handle, Direction.ToVse, (short)CommandCode.CrcCheckReport,
                AccessMode.Read, out status, out errorInfo))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// DI_CMD_REQUEST_VERIFICATION_CONTAINER command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="segment">segment data</param>
        /// <param name="isCrc">indicates that the segments are crc segments</param>
        /// <param name="segmentNumber">if a container is too big to be transmitted in one segment, it's split in several segments, which are
        /// numbered starting from 1</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool RequestVerificationContainerAndAckPrevious(byte handle, Byte segmentNumber, out byte[] segment, out bool isCrc, out short status)
        {
            return RequestContainerAndAckPrevious(EncodedStrings.DecodeString(37796), handle, segmentNumber, false, CommandCode.VerificationSegment, out segment, out isCrc, out status);
        }

        /// <summary>
        /// DI_CMD_REQUEST_SEALED_CONTAINER command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="segment">segment data</param>
        /// <param name="isCrc">indicates that the segments are crc segments</param>
        /// <param name="status">statuscode</param>
        /// <param name="segmentNumber">if a container is too big to be transmitted in one segment, it's split in several segments, which are
        /// numbered starting from 1</param>
        /// <param name="fromControl">fromControl</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool RequestSealedContainerAndAckPrevious(byte handle, Byte segmentNumber, bool fromControl, out byte[] segment, out bool isCrc, out short status)
        {
            // The first segment of a sealed container needs an extra SafetyStateRequest first. The
            // call below then requests segment 1 again, and its answer replaces the segment read
            // here.
            if (segmentNumber == (short)CommandCode.FirstSegment)
            {
                //first request
                isCrc = false;
                if (!SendRecvMessage(CmdRequestSealedContainerAndAckPrevious, handle, fromControl ? Direction.ToControl : Direction.ToVse, (short)CommandCode.SafetyStateRequest,
                    AccessMode.Read, out status, out segment))
                {
                    return false;
                }
            }

            // When this call succeeds, the status is either the expected result for the state sent
            // or CrcAck. isCrc is true only in the CrcAck case.
            if (RequestContainerAndAckPrevious(EncodedStrings.DecodeString(37934), handle, segmentNumber, fromControl, CommandCode.ContainerSegmentAck, out segment, out isCrc, out status))
            {
                // A CRC segment gets an extra ContainerSegment write in the same direction. The
                // return value then reflects only that acknowledgment.
                if (isCrc)
                {
                    //acknowledge, so CRCService knows that he can send next segment
                    return SendRecvMessage(EncodedStrings.DecodeString(38007), handle, fromControl ? Direction.ToControl : Direction.ToVse, (short)CommandCode.ContainerSegment,
                    AccessMode.Write, out status);
                }
                // This is a data segment, or the first segment. No extra acknowledgment is sent.
                return true;
            }
            return false;
        }


        /// <summary>
        /// DI_CMD_START_SENDING_SEALED_CONTAINER command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool StartSendingSealedContainer(byte handle, out short status)
        {
            return SendRecvMessage(CmdStartSendingSealedContainer, handle, Direction.ToVse, (short)CommandCode.SealingStart,
                AccessMode.Write, out status);
        }

        /// <summary>
        /// DI_CMD_END_SENDING_SEALED_CONTAINER command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool EndSendingSealedContainer(byte handle, out short status)
        {
            return SendRecvMessage(CmdEndSendingSealedContainer, handle, Direction.ToVse, (short)CommandCode.SealedContainerEnd,
                AccessMode.Write, out status);
        }

        /// <summary>
        /// DI_CMD_REQUEST_SEALING_CONTAINER command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool RequestSealingOfContainer(byte handle, out short status)
        {
            // Sealing is the only command sent with a minimum confirm delay, DelaySealContainer.
            // All other commands pass 0.
            return SendRecvMessage(CmdRequestSealingOfContainer, handle, Direction.ToVse, (short)CommandCode.SealRequest,
                AccessMode.Write, out status, null, DelaySealContainer);
        }

        /// <summary>
        /// DI_CMD_REQUEST_VSE_TO_IDLE_STATE command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool RequestVseToIdleState(byte handle, out short status)
        {
            return SendRecvMessage(CmdRequestVseToIdleState, handle, Direction.ToControl, (short)CommandCode.VersionRead,
                AccessMode.Write, out status);
        }

        /// <summary>
        /// DI_CMD_READ_VERSION_INFO command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="info">version information</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool ReadVersionInfo(byte handle, out byte[] info, out short status)
        {
            return SendRecvMessage(CmdReadVersionInfo, handle, Direction.ToControl, (short)CommandCode.SafetyInfoRead,
                AccessMode.Read, out status, out info);
        }

        /// <summary>
        /// DI_CMD_READ_SAFETY_INFO command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="info">safety information</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool ReadSafetyInfo(byte handle, out byte[] info, out short status)
        {
            return SendRecvMessage(CmdReadSafetyInfo, handle, Direction.ToControl, (short)CommandCode.SafetyStateRead,
                AccessMode.Read, out status, out info);
        }

        /// <summary>
        /// DI_CMD_READ_SAFETY_STATE command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="vseStatus">VSE status</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool ReadSafetyState(byte handle, out byte vseStatus, out short status)
        {
            vseStatus = 0;
            byte[] input;
            if (!SendRecvMessage(CmdReadSafetyState, handle, Direction.ToControl, (short)CommandCode.VseStatusRead,
                AccessMode.Read, out status, out input))
            {
                return false;
            }

            // The VSE status is the first payload byte of the answer.
            vseStatus = input[0];
            return true;
        }

        /// <summary>
        /// DI_CMD_READ_RUNTIME_MONITORING_DATA command.
        /// </summary>
        /// <param name="handle">handle.</param>
        /// <param name="data">monitoring data</param>
        /// <param name="status">statuscode</param>
        /// <returns>True if succeeded. Else, false is returned.</returns>
        public bool ReadRuntimeMonitoringData(byte handle, out byte[] data, out short status)
        {
            return SendRecvMessage(CmdReadRuntimeMonitoringData, handle, Direction.ToControl, (short)CommandCode.RuntimeDataRead,
                AccessMode.Read, out status, out data);
        }
        #endregion

        /// <summary>
        /// map the sent segment state to the expected result state
        /// </summary>
        /// <param name="segment">sent state</param>
        /// <returns>expected result state</returns>
        private static byte ConvertSegmentState(short segment)
        {
            if (segment >= (int)CommandCode.FirstSegment && segment <= (int)CommandCode.MaxSegment)
            {
                // Data segment states 1..78 expect the results 81..158. For example, segment state
                // 3 expects 81 + 2 = 83.
                return (byte)((int)ResultCode.FirstSegmentAck + (segment - 1));
            }
            if (segment >= (int)CommandCode.FirstResponse && segment <= (int)CommandCode.LastResponse)
            {
                // Response states 81..158 expect results 2..79, which is the state minus 79. For
                // example, 81 expects 2, and 158 expects 79 (CrcAck).
                return (byte)(segment - (int)CommandCode.FirstResponse + 2);
            }
            // All other states go through the enum mapping, which throws NotImplementedException
            // for any state not listed there, such as 0 or 80.
            return (byte)ConvertSegmentState((CommandCode)segment);
        }

        /// <summary>
        /// map the sent command state to the expected result state
        /// </summary>
        /// <param name="state">sent command state</param>
        /// <returns>expected result state</returns>
        private static ResultCode ConvertSegmentState(CommandCode state)
        {
            switch (state)
            {
                case CommandCode.CrcSegment:
                    return ResultCode.RecordAck;
                case CommandCode.ConnectOpen:
                case CommandCode.ConnectClose:
                case CommandCode.SafetyInfoRead:
                case CommandCode.VersionRead:
                case CommandCode.RuntimeDataRead:
                case CommandCode.SafetyStateRead:
                case CommandCode.VseStatusRead:
                    // Connection handling and the plain read commands expect a result of None (0).
                    return ResultCode.None;
                case CommandCode.PasswordChangeEnd:
                    return ResultCode.SealAck;
                case CommandCode.PasswordChange:
                    return ResultCode.PasswordChangeEndAck;
                case CommandCode.PasswordChangeStart:
                    return ResultCode.PasswordAck;
                case CommandCode.SealedContainerEnd:
                    return ResultCode.PasswordChangeAck;
                case CommandCode.SealingStart:
                    return ResultCode.SealingAck;
                case CommandCode.ActivityLogEntry:
                    return ResultCode.ActivityLogAck;
                case CommandCode.ActivityLogMaskWrite:
                case CommandCode.ActivityLogMaskRead:
                    return ResultCode.ActivityMaskAck;
                case CommandCode.CrcCheckReport:
                    return ResultCode.CrcCheckAck;
                case CommandCode.ContainerSegment:
                    return ResultCode.ContainerAck;
                case CommandCode.ContainerEnd:
                    return ResultCode.ContainerSegmentOk;
                case CommandCode.ContainerSegmentAck:
                case CommandCode.VerificationSegment:
                    return ResultCode.Ok;
                case CommandCode.SafetyStateRequest:
                    return ResultCode.SafetyAck;
                case CommandCode.PasswordVerify:
                    return ResultCode.VerificationAck;
                case CommandCode.SealRequest:
                    return ResultCode.VerificationResult;
                case CommandCode.IdleRequest:
                    return ResultCode.IdleAck;
                default:
                    // Any command state missing from this switch throws. A new CommandCode needs
                    // its expected ResultCode added here before it can be sent.
                    throw new NotImplementedException(string.Format(Messages.SEGMENT_STATE_NOT_IMPLEMENTED, state));
            }
        }

        /// <summary>
        /// request a container from vse. Container might be spread in multiple segments.
        /// </summary>
        /// <param name="protocolHandlerName">name of the msg protocol handler</param>
        /// <param name="handle">handle</param>
        /// <param name="segmentNumber">segment number</param>
        /// <param name="fromControl">request comes from control or vse</param>
        /// <param name="state">state sent with the first segment</param>
        /// <param name="segment">returned safety data</param>
        /// <param name="isCrc">true if container is crc container</param>
        /// <param name="status">returned status</param>
        /// <returns>true if ok, else false</returns>
        private bool RequestContainerAndAckPrevious(string protocolHandlerName, byte handle, Byte segmentNumber, bool fromControl, CommandCode state, out byte[] segment, out bool isCrc, out short status)
        {
            // Requests go either to the control or to the VSE. The matching reply direction is
            // chosen in SendRecvMessage.
            Direction validity = fromControl ? Direction.ToControl : Direction.ToVse;
            isCrc = false;
            // Segment 1 is requested with the caller's start state as a Read. Every later segment
            // is requested with a numbered response state as a Write, which also acknowledges the
            // previous segment.
            if (segmentNumber == 1)
            {
                return SendRecvMessage(protocolHandlerName, handle, validity, (short)state,
                    AccessMode.Read, out status, out segment);

            }
            // Segment 2 is requested with state 81, segment 3 with 82, and so on. The state for
            // segment n is 81 + (n - 2), so segment 79 reaches LastResponse (158).
            short cmdState = (short)((short)CommandCode.FirstResponse + (segmentNumber - 2));
            if (!SendRecvMessage(protocolHandlerName, handle, validity, cmdState,
                AccessMode.Write, out status, out segment))
            {
                return false;
            }
            // Any status other than CrcAck means a data segment arrived, and it is returned as is.
            if (status != (short)ResultCode.CrcAck)
            {
                return true;
            }
            // A CRC segment arrived. It is acknowledged with AckRecord and the answer is not
            // evaluated. That send goes through the no-answer path, so status ends up as None (0)
            // and the result is not checked. The segment read by the previous call is kept.
            SendRecvMessage(protocolHandlerName, handle, validity, (short)CommandCode.AckRecord,
                AccessMode.WriteWithResponse, out status);
            isCrc = true;
            return true;
        }

        /// <summary>
        /// send a message to / request a message from the device
        /// </summary>
        /// <param name="messageName">name of the message</param>
        /// <param name="handle">handle</param>
        /// <param name="validity">message direction</param>
        /// <param name="state">message state</param>
        /// <param name="accessMode">kind of access</param>
        /// <param name="status">response status</param>
        /// <param name="input">payload to send</param>
        /// <param name="delay">min. delay for confirms</param>
        /// <returns>true if no errors</returns>
        private bool SendRecvMessage(string messageName, byte handle, Direction validity, short state, AccessMode accessMode,
            out short status, byte[] input = null, int delay = 0)
        {
            byte[] tmpInput;
            return SendRecvMessage(messageName, handle, validity, state, accessMode, out status, out tmpInput, input, delay);
        }

        /// <summary>
        /// send a message to / request a message from the device
        /// </summary>
        /// <param name="messageName">name of the message</param>
        /// <param name="handle">handle</param>
        /// <param name="validity">message direction</param>
        /// <param name="state">message state</param>
        /// <param name="accessMode">kind of access</param>
        /// <param name="status">response status</param>
        /// <param name="input">received payload</param>
        /// <param name="output">payload to send</param>
        /// <param name="delay">min. delay for confirms</param>
        /// <returns>true if no errors</returns>
        private bool SendRecvMessage(string messageName, byte handle, Direction validity, short state, AccessMode accessMode,
            out short status, out byte[] input, byte[] output = null, int delay = 0)
        {
            // The state is logged in hex, and the direction is logged both by name and as a hex
            // number.
            logger.InfoWithFormat(Messages.SAFETY_DEVICE_SEND_RECV, messageName, state.ToString("X"), validity,
                Convert.ToInt32(validity).ToString("X"));

            // A null payload becomes an empty array, so the length arithmetic and BlockCopy below
            // work for commands that have no payload.
            if (output == null)
            {
                output = new byte[0];
            }

            input = null;

            Direction validityOut = Direction.FromVse;
            // Only ToControl expects a FromControl reply. Every other direction, including ToVse,
            // expects FromVse.
            if (validity == Direction.ToControl)
            {
                validityOut = Direction.FromControl;
            }

            // The header is three bytes: the handle, then the two-byte safety word. The payload
            // follows from offset 3.
            byte[] messageData = new byte[3 + output.Length];
            messageData[0] = handle;
            Map2SafetyMessageState(ref messageData, (byte)validity, state, 1);
            Buffer.BlockCopy(output, 0, messageData, 3, output.Length);

            IDeviceProtocolMessage answer;

            // Read and Write both wait for an answer and check it. WriteWithResponse falls to the
            // default branch and does not wait.
            switch (accessMode)
            {
                case AccessMode.Read:
                    protocol.SendRead(new DeviceProtocolMessage(43, messageData,
                        MessageType.ANSWER), out answer, delay);
                    break;
                case AccessMode.Write:
                    protocol.SendWriteWithResponse(new DeviceProtocolMessage(43, messageData,
                        MessageType.ANSWER), out answer, delay);
                    break;
                default:
                    // This is a fire-and-forget send with no answer to evaluate. It always reports
                    // success with status None (0), and input stays null.
                    status = (short)ResultCode.None;
                    protocol.SendWrite(new DeviceProtocolMessage(43, messageData,
                        MessageType.ANSWER));
                    return true;
            }

            byte validityResult;
            GetSafetyResult(answer.Data, out validityResult, out status);

            // The two safety-word bytes are stripped, and only the bytes after them are returned.
            // If the answer is two bytes or shorter, input stays null. Callers that read input[0]
            // rely on the answer carrying at least one payload byte.
            if (answer.Data.Length > 2)
            {
                input = new byte[answer.Data.Length - 2];
                Buffer.BlockCopy(answer.Data, 2, input, 0, input.Length);
            }

            // The answer must carry the reply direction that matches the request. If it does not,
            // the call fails and is logged, even when the status itself matches.
            if (validityResult == (byte)validityOut)
            {
                // A CrcAck status (79) is accepted for every state, not only for the one mapped by
                // ConvertSegmentState. RequestContainerAndAckPrevious depends on this to notice
                // that a CRC segment arrived in place of a data segment.
                if (status == ConvertSegmentState(state) || status == (short)ResultCode.CrcAck)
                {
                    return true;
                }
            }
            // error handling
            LogMsgResult(messageName, validityResult, status);
            return false;
        }

        /// <summary>
        /// split the safety word of an answer into direction and status
        /// </summary>
        /// <param name="answerData">answer data</param>
        /// <param name="validity">returned direction</param>
        /// <param name="status">returned status</param>
        /// <param name="address">position of the safety word</param>
        private void GetSafetyResult(byte[] answerData, out byte validity, out short status, int address = 0)
        {
            const int BITMASK = 0xFFF0;
            // The safety word is the first two bytes of every answer, in the byte order given by
            // isLittleEndian. Map2SafetyMessageState must write it in the same order.
            short safetyMsg = EndianBitConverter.ReadInt16(answerData, address, isLittleEndian);
            // This reverses Map2SafetyMessageState. A word of 0x0FDB gives direction 0xB = 11
            // (FromVse) and status 0xFD = 253 (IdleAck).
            validity = (byte)(safetyMsg & 0x000F);
            status = (short)((safetyMsg & BITMASK) >> 4);
        }

        private void Map2SafetyMessageState(ref byte[] answerData, byte validity, short status, int address = 1)
        {
            // The safety word packs the direction into the low 4 bits and the state into the upper
            // 12 bits. For example, direction 10 with state 254 gives (254 << 4) + 10 = 0xFEA.
            // States above 0xFFF lose their high bits. The word goes at offset 1, after the handle
            // byte.
            short mapState = (short)((validity & 0x000F) + (status << 4 & 0xFFF0));

            EndianBitConverter.WriteInt16(answerData, address, mapState, isLittleEndian);
        }

        /// <summary>
        /// log error messages
        /// </summary>
        /// <param name="messageName">messagename</param>
        /// <param name="validity">returned direction</param>
        /// <param name="status">returned status</param>
        private void LogMsgResult(string messageName, byte validity, short status)
        {
            string validityString;
            if (validity == (byte)Direction.FromVse || validity == (byte)Direction.FromControl ||
                validity == (byte)Direction.ToVse || validity == (byte)Direction.ToControl)
            {
                // Only the four known directions are logged by name. Any other value is logged as
                // a plain number.
                Direction m = (Direction)validity;
                validityString = m.ToString();
            }
            else
            {
                validityString = validity.ToString();
            }

            string statusString;
            switch (status)
            {
                case 205:
                    statusString = Messages.STR_SAFETY_ERROR_CODE_CHALLENGE_VERIFICATION_FAILED;
                    break;
                case 206:
                    statusString = Messages.STR_SAFETY_ERROR_CODE_PASSWORD_VERIFICATION_FAILED;
                    break;
                case 225:
                    statusString = Messages.STR_SAFETY_ERROR_CODE_SAFDATA_CRC_CHECK_FAILED;
                    break;
                case 234:
                    statusString = Messages.STR_SAFETY_ERROR_CODE_SAFDATA_SEQ_CHECK_FAILED;
                    break;
                case 236:
                    statusString = Messages.STR_SAFETY_ERROR_CODE_UNKNOWN_ERROR;
                    break;
                default:
                    // Status codes without a dedicated message are logged in hex after the generic
                    // text.
                    statusString = Messages.RESULT_UNKNOWN + status.ToString("X");
                    break;
            }

            // This runs for every rejected answer: a wrong direction, or a status that matches
            // neither the expected result nor CrcAck.
            LogError(string.Format(Messages.INVALID_RESULT, messageName, validityString, statusString), null);
        }

        /// <summary>
        /// calling DI_CMD_READ_ACTIVITY_LOG_ENTRY
        /// We request a log entry with a certain index form VSE and receive it as input.
        /// Additionally, we receive a status of the overall readout process, using
        /// DI_STATUS_COMPLETE or DI_STATUS_IN_PROGRESS, as defined above.
        /// 
        /// semantic of Input A
        /// A[0] &lt;- _index; //Index of Log Entry
        /// A[1] &lt;- N; //Length of Log Data A[2], A[2+1], A[2+N-1]
        /// A[2] &lt;- Byte 1 of Log Data
        /// A[2+1] &lt;- Byte 2 of Log Data
        /// :
        /// A[2+N-1] &lt;- Byte N of Log Data
        /// A[2+N] &lt;- Log readout status;
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="index"></param>
        /// <param name="input"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool ReadActivityLogEntry(byte handle, byte index,
            out byte[] input, out short status)
        {
            // The one-byte payload is the log entry index. The answer payload starts with the same
            // index, followed by the length, the data and the readout status.
            byte[] output = new byte[1] { index };
            SendRecvMessage(CmdReadActivityLogEntry, handle, Direction.ToControl, (short)CommandCode.ActivityLogEntry,
                AccessMode.Read, out status, out input, output);

            // The outcome of the exchange is reported only through status and input, not through
            // the return value.
            return true;
        }

        /// <summary>
        /// calling DI_CMD_READ_ACTIVITY_LOG_MASK
        /// 
        /// Beside the readout of the Log Entries, we support the readout of the Log Mask.
        /// The Log Entries masked out automatically cannot be read out with this function.
        /// 
        /// semantic of Input
        /// out input[0] = 0, if Mask part 1 readout was not completed
        /// out input[0] = 1, if Mask part 1 readout was completed
        /// out input[1] = 0, if Mask part 2 readout was not completed
        /// out input[1] = 1, if Mask part 2 readout was completed
        /// out input[2] =Byte 1 of LogMask
        /// out input[3]=Byte 2 of LogMask
        /// :
        /// out input[2*(i-1)+2]=Byte i of LogMask if i>=2
        /// :
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="input"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool ReadActivityLogMask(byte handle,
            out byte[] input, out short status)
        {
            return SendRecvMessage(CmdReadActivityLogMask, handle, Direction.ToControl, (short)CommandCode.ActivityLogMaskRead,
                AccessMode.Read, out status, out input);
        }

        /// <summary>
        /// calling DI_CMD_WRITE_ACTIVITY_LOG_MASK
        /// 
        /// Masking out or re-activation of Log Entries can be achieved with the LogMask write access.
        /// A change of the LogMask takes immediate effect.
        /// 
        /// semantic of output
        /// output[0] = >= 0, if LogMask entry successfully written
        /// output[0] = &lt;0, if LogMask entry write failed
        /// 
        /// semantic of A (equal to output)
        /// A[0] &lt;- Log entry to write (0 || 1)
        /// A[1] &lt;- Byte 1 of LogMask
        /// A[2] &lt;- Byte 2 of LogMask
        /// :
        /// A[i] &lt;- Byte i of LogMask
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="output"></param>
        /// <param name="input"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool WriteActivityLogMask(byte handle, byte[] output, out byte[] input, out short status)
        {
            // output is sent unchanged as the payload. Its first byte selects the mask part to
            // write, and the mask bytes follow.
            bool result = SendRecvMessage(CmdWriteActivityLogMask, handle, Direction.ToControl, (short)CommandCode.ActivityLogMaskWrite,
                AccessMode.Write, out status, out input, output);
            return result;
        }
    }
}
