/*
 * Drives a safety board through an ISafetyObject transport and wraps each outcome in a service
 * result that carries an Ok flag, a mapped ServiceError and the raw error code. Most public
 * operations first call OpenConnection, which connects at most once per instance and stores the
 * slave address that all later transport calls use. Operations that change configuration or
 * passwords first call StopRunMode, which reads the board state and may ask the board to go idle.
 * They then hash the given password, check the access level the board reports, and send data in
 * numbered 64-byte segments followed by a CRC segment and a CRC check request. Read-backs request
 * numbered parts until a CRC part arrives and rebuild a container from the collected bytes.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Safety;
using GARDEZO.Core.Safety.ActivityLog;
using GARDEZO.Core.Platform.Security.Cryptography;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Transport.HMI.Object;
using System;
using System.Collections.Generic;
using System.Text;

namespace App
{
    /// <summary>
    /// One instance owns one board connection; m_syncObject serialises opening, closing and the
    /// state check in GetCurrentState, while the multi-step transfers below run outside that lock
    /// and share SlaveAddress and m_boardState.
    /// </summary>
    public class BoardSafetyService : ISafetyService, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initialize a new instance of the <see cref="BoardSafetyService"/> class.
        /// </summary>
        /// <param name="safetyObject">Object providing safety transport</param>
        /// <param name="logger">logger</param>
        /// <param name="md5">md5-hash provider</param>
        /// <param name="timer">timer used by the service</param>
        /// <param name="requestTimerCycleTime">time in ms after which a request might be repeated</param>
        /// <param name="timeoutTimeInMs">time in ms after when a request fails</param>
        public BoardSafetyService(ISafetyObject safetyObject, ILogger logger,
            IMD5 md5,
            ITimer timer,
            short requestTimerCycleTime = 2000, short timeoutTimeInMs = 3000)
        {
            // Dependencies are stored as given; Dispose later relies on m_logger when closing
            // throws, and tolerates a null m_timer.
            m_safetyObject = safetyObject;
            m_logger = logger;
            m_md5 = md5;
            m_timer = timer;

            this.m_requestTimerCycleTime = requestTimerCycleTime;
            this.m_timeoutTimeInMs = timeoutTimeInMs;
        }

        #endregion

        /// <summary>
        /// Gets the version of this service.
        /// </summary>
        public static readonly Version ApiVersion = new Version(
            Convert.ToInt32(SafetyConstants.VersionBytes[0]),
            Convert.ToInt32(SafetyConstants.VersionBytes[3]),
            Convert.ToInt32(SafetyConstants.VersionBytes[2])
        );

        #region Finalizer / Dispose

        /// <summary>
        /// Runs the same cleanup as Dispose when the instance is collected without having been
        /// disposed.
        /// </summary>
        ~BoardSafetyService()
        {
            Dispose();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Frees, releases, or resets unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The timer is released before the connection is closed; the null check covers a
            // service built without a timer.
            if (this.m_timer != null)
            {
                this.m_timer.Dispose();
            }

            // Any exception from the transport during close is logged instead of rethrown, so
            // Dispose (and the finalizer calling it) completes.
            try
            {
                //always close connection, no matter if it was really open
                this.CloseConnection();
            }
            catch (Exception e)
            {
                // The log entry is identified by the name of a localisation resource key, with the
                // exception attached.
                this.m_logger.Error(nameof(Ap_Local.strDefaultSafetyServiceConnectionCloseError), e);
            }
        }

        #endregion

        /// <summary>
        /// Requires the board to be stopped, then opens a password-change session, proves
        /// Service-level access with the current password, replaces the password of the given user
        /// level and closes the session; the first failing step returns its mapped error.
        /// </summary>
        public IServiceReturn ChangeUserPassword(string password, UserLevel user, string newPassword)
        {
            //open communication channel, stop, transfer container, start and transfer it
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<ISafetyInfo> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            var stopResult = StopRunMode();
            if (!stopResult.Ok)
            {
                return stopResult;
            }

            if (!this.m_safetyObject.StartPasswordChange(this.SlaveAddress, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            // Only the hash goes to the board: the password is UTF-8 encoded and hashed over its
            // full length with the injected IMD5 provider, so the board must store hashes made the
            // same way.
            byte[] passwordBinary = Encoding.UTF8.GetBytes(password);
            byte[] passwordHash = this.m_md5.ComputeHash(passwordBinary, 0, passwordBinary.Length);

            byte accessLevel;
            if (!this.m_safetyObject.PasswordVerification(this.SlaveAddress, passwordHash, out accessLevel, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            // Only a Service-level password may change passwords; on mismatch the level the board
            // actually reported is returned as ErrorCode.
            if (accessLevel != (byte)UserLevel.Service)
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_InvalidPassword, ErrorCode = accessLevel };
            }

            //now we can try to change the password
            byte[] newPasswordBinary = Encoding.UTF8.GetBytes(newPassword);
            byte[] newPasswordHash = this.m_md5.ComputeHash(newPasswordBinary, 0, newPasswordBinary.Length);

            // The user level cast to a byte selects which account gets the new hash, which is
            // computed exactly like the verification hash above.
            if (!this.m_safetyObject.ChangePassword(this.SlaveAddress, (byte)user, newPasswordHash, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            if (!this.m_safetyObject.EndPasswordChange(this.SlaveAddress, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            return new ServiceResult { Ok = true };
        }

        /// <summary>
        /// Value is built from the state byte even when the read fails, and Error is mapped even on
        /// success, so callers must test Ok before trusting Value.
        /// </summary>
        public IServiceReturn<IBoardState> GetBoardState()
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IBoardState> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            var result = new ServiceResult2<IBoardState>();

            byte state;
            // Ok comes straight from the transport; the single state byte is parsed at offset 0.
            result.Ok = this.m_safetyObject.ReadSafetyState(this.SlaveAddress, out state, out error);
            result.Value = new BoardState(new[] { state }, 0, false);

            result.Error = ServiceErrorMapper2.MapServiceError(error);
            result.ErrorCode = error;

            return result;
        }

        /// <summary>
        /// Request safety information from the device
        /// </summary>
        /// <returns>a value indicating whether the operation was successful or not</returns>
        public IServiceReturn<ISafetyInfo> GetSafetyInfo()
        {
            // Ok and Value are set independently: Value is null only when the transport returned
            // no buffer, and may exist alongside Ok false.
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<ISafetyInfo> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte[] safetyInfo;
            return new ServiceResult2<ISafetyInfo>
            {
                Ok = this.m_safetyObject.ReadSafetyInfo(this.SlaveAddress, out safetyInfo, out error),
                Value = safetyInfo == null ? null : new SafetyInfo(safetyInfo, 0, false),
                Error = ServiceErrorMapper2.MapServiceError(error),
                ErrorCode = error
            };
        }

        /// <summary>
        /// Same pattern as GetSafetyInfo, parsing the returned bytes as firmware version
        /// information.
        /// </summary>
        public IServiceReturn<IVersionInfo> GetVersionInfo()
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IVersionInfo> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte[] info;
            return new ServiceResult2<IVersionInfo>
            {
                Ok = this.m_safetyObject.ReadVersionInfo(this.SlaveAddress, out info, out error),
                Value = info == null ? null : new FirmwareVersionInfo(info, 0, false),
                Error = ServiceErrorMapper2.MapServiceError(error),
                ErrorCode = error
            };
        }

        /// <summary>
        /// Same pattern as GetSafetyInfo, parsing the returned bytes as runtime monitoring data.
        /// </summary>
        public IServiceReturn<IMonitoringData> GetRunTimeMonitoringData()
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IMonitoringData> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte[] info;
            return new ServiceResult2<IMonitoringData>
            {
                Ok = this.m_safetyObject.ReadRuntimeMonitoringData(this.SlaveAddress, out info, out error),
                Value = info == null ? null : new MonitoringData(info, 0, false),
                Error = ServiceErrorMapper2.MapServiceError(error),
                ErrorCode = error
            };
        }

        /// <summary>
        /// Order matters: stop the board, open a parameterization session, verify a Service-level
        /// password, upload the container, upload its CRC, confirm the CRC check, then read back
        /// the verification container; the returned container is built from what the board sends,
        /// not from the caller's input.
        /// </summary>
        public IServiceReturn<IConfigurationDataContainer> StartParameterization(string password, IConfigurationDataContainer container)
        {
            //open communication channel, stop, transfer container, start and transfer it
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            var stopResult = StopRunMode();
            if (!stopResult.Ok)
            {
                return stopResult;
            }

            if (!this.m_safetyObject.StartParameterization(this.SlaveAddress, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            byte[] passwordBinary = Encoding.UTF8.GetBytes(password);
            byte[] passwordHash = this.m_md5.ComputeHash(passwordBinary, 0, passwordBinary.Length);

            byte accessLevel;
            // The board checks the hash and reports the access level it belongs to; a failed call
            // returns before the level is inspected.
            if (!this.m_safetyObject.PasswordVerification(this.SlaveAddress, passwordHash, out accessLevel, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            if (accessLevel != (byte)UserLevel.Service)
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_InvalidPassword, ErrorCode = accessLevel };
            }

            int datatransfered = 0;
            byte partCounter = 1;

            byte[] data = container.ContainerAsBinary;
            // Splits the binary into 64-byte pieces with a smaller tail; e.g. 150 bytes go as part
            // 1 (64), part 2 (64) and part 3 (22). An empty container sends no segments, only the
            // CRC. partCounter is a byte, so numbering runs 1 to 255 and would wrap to 0 after 255
            // segments (16,320 bytes).
            while (data.Length > datatransfered)
            {
                int packageSize = 64;
                if ((data.Length - datatransfered) < packageSize)
                {
                    packageSize = (data.Length - datatransfered);
                }

                byte[] package = new byte[packageSize];
                // Copies the current piece out of the container binary and advances the offset
                // before sending, so the loop condition sees the new position.
                Buffer.BlockCopy(data, datatransfered, package, 0, packageSize);
                datatransfered += packageSize;

                if (!this.m_safetyObject.TransferContainerSegment(this.SlaveAddress, partCounter++, package, out error))
                {
                    return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
                }
            }

            //transfer last segment
            var lastPacket = container.Crc32AsBinary;
            // The CRC bytes come from the container itself and are sent as a separate, unnumbered
            // final segment.
            if (!this.m_safetyObject.TransferCrcSegment(this.SlaveAddress, lastPacket, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            byte[] returnedData;
            // Only this failure path fills ErrorData, passing the board's CRC check reply to the
            // caller.
            if (!this.m_safetyObject.RequestCrcCheckResult(this.SlaveAddress, out returnedData, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error, ErrorData = returnedData };
            }

            // Read-back numbering restarts at 1, independent of the upload numbering.
            partCounter = 1;
            List<byte[]> sendData = new List<byte[]>();

            bool isCrc;
            do
            {
                // Each request acknowledges the previous part; lastPacket is reused as the receive
                // buffer, and the part flagged as CRC ends the loop and is not added to the data.
                if (!this.m_safetyObject.RequestVerificationContainerAndAckPrevious(this.SlaveAddress, partCounter++, out lastPacket, out isCrc, out error))
                {
                    return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
                }

                if (!isCrc)
                {
                    sendData.Add(lastPacket);
                }
            }
            while (!isCrc);

            // Parts are concatenated in arrival order and parsed without defaults into a new
            // container.
            return new ServiceResult2<IConfigurationDataContainer> { Ok = true, Value = CreateContainer(EndianBitConverter.ConcatBytes(sendData.ToArray()), false) };
        }

        /// <summary>
        /// Does not open the connection, so SlaveAddress and the session depend on an earlier call
        /// on this instance.
        /// </summary>
        public IServiceReturn RequestSealedingOfContainer()
        {
            short error;
            return new ServiceResult
            {
                Ok = this.m_safetyObject.RequestSealingOfContainer(this.SlaveAddress, out error),
                Error = ServiceErrorMapper2.MapServiceError(error),
                ErrorCode = error
            };
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through ISafetyService; forceRead
        /// skips the stop requirement and is also passed to the board with every part request.
        /// </summary>
        IServiceReturn<IConfigurationDataContainer> ISafetyService.RequestSealedContainer(bool forceRead)
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            if (!forceRead)
            {
                var stopResult = StopRunMode();
                if (!stopResult.Ok)
                {
                    return stopResult;
                }
            }

            byte partCounter = 1;
            List<byte[]> sendData = new List<byte[]>();

            byte[] returnedData;
            bool isCrc;
            do
            {
                // Same acknowledge-and-fetch loop as the verification read-back: parts are
                // collected until the board flags the CRC part.
                if (!this.m_safetyObject.RequestSealedContainerAndAckPrevious(this.SlaveAddress, partCounter++, forceRead, out returnedData, out isCrc, out error))
                {
                    return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
                }

                if (!isCrc)
                {
                    sendData.Add(returnedData);
                }
            }
            while (!isCrc);

            return new ServiceResult2<IConfigurationDataContainer> { Ok = true, Value = CreateContainer(EndianBitConverter.ConcatBytes(sendData.ToArray()), false) };
        }

        /// <summary>
        /// Like RequestSealedingOfContainer, this uses the slave address from an earlier open and
        /// does not stop or verify anything itself.
        /// </summary>
        public IServiceReturn EndParameterization()
        {
            short error;
            return new ServiceResult
            {
                Ok = this.m_safetyObject.EndParameterization(this.SlaveAddress, out error),
                Error = ServiceErrorMapper2.MapServiceError(error),
                ErrorCode = error
            };
        }

        /// <summary>
        /// Uploads an already sealed container: stop the board, open a sealed-transfer session,
        /// verify the password, send segments and CRC, confirm the CRC check and close the session.
        /// </summary>
        public IServiceReturn TransferSealedContainer(string password, IConfigurationDataContainer container, bool clearValidationInfo = false)
        {
            if (clearValidationInfo)
            {
                // Clearing happens on the caller's container before any connection work, so it
                // takes effect even when the transfer later fails.
                container.ValInfo.Clear();
            }

            //open communication channel, stop, transfer container, start and transfer it
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            var stopResult = StopRunMode();
            if (!stopResult.Ok)
            {
                return stopResult;
            }

            if (!this.m_safetyObject.StartSendingSealedContainer(this.SlaveAddress, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            byte[] passwordBinary = Encoding.UTF8.GetBytes(password);
            byte[] passwordHash = this.m_md5.ComputeHash(passwordBinary, 0, passwordBinary.Length);

            byte accessLevel;
            if (!this.m_safetyObject.PasswordVerification(this.SlaveAddress, passwordHash, out accessLevel, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            // Both Service and User levels are accepted here, unlike StartParameterization and
            // ChangeUserPassword, which accept only Service.
            if (accessLevel != (byte)UserLevel.Service
                && accessLevel != (byte)UserLevel.User)
            {
                //service password required
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_InvalidPassword, ErrorCode = accessLevel };
            }

            // Same 64-byte segmentation and 1-based byte part numbering as in
            // StartParameterization.
            int datatransfered = 0;
            byte partCounter = 1;

            byte[] data = container.ContainerAsBinary;
            while (data.Length > datatransfered)
            {
                int packageSize = 64;
                if ((data.Length - datatransfered) < packageSize)
                {
                    packageSize = (data.Length - datatransfered);
                }

                byte[] package = new byte[packageSize];
                Buffer.BlockCopy(data, datatransfered, package, 0, packageSize);
                datatransfered += packageSize;

                if (!this.m_safetyObject.TransferContainerSegment(this.SlaveAddress, partCounter++, package, out error))
                {
                    return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
                }
            }

            //transfer last segment
            var lastPacket = container.Crc32AsBinary;
            if (!this.m_safetyObject.TransferCrcSegment(this.SlaveAddress, lastPacket, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            byte[] returnedData;
            if (!this.m_safetyObject.RequestCrcCheckResult(this.SlaveAddress, out returnedData, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error, ErrorData = returnedData };
            }

            // The session is closed only after the board confirmed the CRC; an earlier failure
            // returns without this call.
            if (!this.m_safetyObject.EndSendingSealedContainer(this.SlaveAddress, out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            return new ServiceResult { Ok = true };
        }

        /// <summary>
        /// Instance entry point for building containers; it forwards to the static NewContainer so
        /// both paths create containers the same way.
        /// </summary>
        public IConfigurationDataContainer CreateContainer(byte[] data = null, bool initDefaults = false, int offset = 0)
        {
            return NewContainer(data, initDefaults, offset);
        }

        public static IConfigurationDataContainer NewContainer(byte[] data = null, bool initDefaults = false, int offset = 0)
        {
            return new ConfigurationContainer(data, initDefaults, offset, true);
        }

        /// <summary>
        /// Reads log slots from index 0 upward, keeping the first entry seen for each RecordNumber,
        /// and returns Ok true once the connection is open; a failed slot read is judged only
        /// through IsValid on the parsed entry.
        /// </summary>
        public IServiceReturn<IList<IActivityLogItem>> ReadActivityLog(short entryCount)
        {
            List<UInt32> recordsSeen = new List<UInt32>();
            List<IActivityLogItem> resultList = new List<IActivityLogItem>();

            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IList<IActivityLogItem>> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte entryNo = 0;
            ActivityLogEntry item;
            // Stops at the first invalid entry, after slot 254, or once entryCount unique records
            // are collected. Example: entryCount 3 and records 10,10,11,12 in slots 0-3 read all
            // four slots and return 10, 11, 12. Because the check follows the read, entryCount 0
            // still returns up to one entry.
            do
            {
                byte[] element;
                this.m_safetyObject.ReadActivityLogEntry(this.SlaveAddress, entryNo, out element, out error);
                item = new ActivityLogEntry(element, 0, false);

                if (item.IsValid())
                {
                    // Duplicate record numbers are skipped but do not stop the loop, so they do
                    // not count toward entryCount.
                    if (!recordsSeen.Contains(item.RecordNumber))
                    {
                        recordsSeen.Add(item.RecordNumber);
                        resultList.Add(item);
                    }
                }

                // entryNo is a byte; the entryNo < 255 test ends the loop before it can wrap back
                // to slot 0.
                entryNo++;

            } while ((entryNo < 255) && item.IsValid() && (resultList.Count < entryCount));

            var result = new ServiceResult2<IList<IActivityLogItem>> { Ok = true, Value = resultList };
            return result;
        }

        public IServiceReturn<IActivityLogMask> ReadActivityLogMask()
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IActivityLogMask> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte[] mask;
            // Value is null only when no mask bytes came back; Ok is the transport result.
            bool isValid = this.m_safetyObject.ReadActivityLogMask(this.SlaveAddress, out mask, out error);
            return new ServiceResult2<IActivityLogMask> { Ok = isValid, Value = mask == null ? null : new ActivityLogMask(mask, 0, false), Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
        }

        public IServiceReturn<IActivityLogMask> WriteActivityLogMask(IActivityLogMask newMask)
        {
            short error;
            if (!OpenConnection(out error))
            {
                return new ServiceResult2<IActivityLogMask> { Ok = false, Error = ServiceError.Safety_FailedToOpenSafetyObject, ErrorCode = error };
            }

            byte[] mask;
            // The board answers with a mask, which becomes Value, so callers see the mask as
            // returned by the board rather than the one they sent.
            bool wasValid = this.m_safetyObject.WriteActivityLogMask(this.SlaveAddress, newMask.Values, out mask, out error);
            return new ServiceResult2<IActivityLogMask> { Ok = wasValid, Value = mask == null ? null : new ActivityLogMask(mask, 0, false), Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
        }

        /// <summary>
        /// Succeeds only when the board is already Stopped after GetCurrentState; a board still
        /// ChangingFromRunToStop yields Safety_BoardNotInIdleState with the state as ErrorCode, so
        /// callers must retry later.
        /// </summary>
        private ServiceResult2<IConfigurationDataContainer> StopRunMode()
        {
            short error;
            //stop if not stopped
            if (!GetCurrentState(out error))
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceErrorMapper2.MapServiceError(error), ErrorCode = error };
            }

            if (this.m_boardState == BoadState.Stopped)
            {
                return new ServiceResult2<IConfigurationDataContainer> { Ok = true };
            }

            return new ServiceResult2<IConfigurationDataContainer> { Ok = false, Error = ServiceError.Safety_BoardNotInIdleState, ErrorCode = (short)this.m_boardState };
        }

        /// <summary>
        /// Returns true whenever the state could be read, whatever that state is; otherwise it
        /// requests idle once and reads again, leaving m_boardState for StopRunMode to judge.
        /// </summary>
        private bool GetCurrentState(out short error)
        {
            lock (this.m_syncObject)
            {
                if (!GetCurrentStateInternal(out error))
                {
                    return false;
                }

                // If we are just changing we cannot do anything we need to read
                // the state again to see if we have changed yet
                if ((this.m_boardState == BoadState.ChangingFromRunToStop)
                    || (this.m_boardState == BoadState.Stopped))
                {
                    return true;
                }

                // Only reached for states other than stopped or changing; the board is asked to go
                // idle before the second read.
                if (!this.m_safetyObject.RequestVseToIdleState(this.SlaveAddress, out error))
                {
                    //request returningfailed
                    return false;
                }

                return GetCurrentStateInternal(out error);
            }
        }

        /// <summary>
        /// Reuses GetBoardState, so the connection is opened if needed; on failure m_boardState
        /// keeps its previous value.
        /// </summary>
        private bool GetCurrentStateInternal(out short error)
        {
            IServiceReturn<IBoardState> state = GetBoardState();
            error = state.ErrorCode;
            if (state.Ok)
            {
                this.m_boardState = state.Value.State;
            }

            return state.Ok;
        }

        /// <summary>
        /// Idempotent under the lock: after a successful open later calls return true with error 0
        /// and skip the transport; a failed open leaves the flag false so the next call tries
        /// again.
        /// </summary>
        private bool OpenConnection(out short error)
        {
            lock (this.m_syncObject)
            {
                error = 0;
                //execute OpenConnection only once.
                if (this.m_openConnection)
                {
                    return true;
                }

                // The transport writes the slave address straight into the field that every later
                // call addresses.
                if (!this.m_safetyObject.OpenConnection(out error, out this.SlaveAddress))
                {
                    this.m_logger.Debug(nameof(Ap_Local.strDefaultSafetyServiceConnectionOpenFailed));
                    return false;
                }

                this.m_logger.Debug(nameof(Ap_Local.strDefaultSafetyServiceConnectionOpenSuccess));
                this.m_openConnection = true;
                return true;
            }
        }

        /// <summary>
        /// The flag is cleared whether or not the transport close succeeds, so a failed close is
        /// not retried and the next OpenConnection reconnects.
        /// </summary>
        private void CloseConnection()
        {
            lock (this.m_syncObject)
            {
                //execute CloseConnection only once.
                if (!this.m_openConnection)
                {
                    return;
                }

                short error;
                if (!this.m_safetyObject.CloseConnection(this.SlaveAddress, out error))
                {
                    this.m_logger.Debug(nameof(Ap_Local.strDefaultSafetyServiceConnectionCloseFailed));
                    this.m_openConnection = false;
                    return;
                }

                this.m_openConnection = false;
                this.m_logger.Debug(nameof(Ap_Local.strDefaultSafetyServiceConnectionCloseSuccess));
            }
        }

        private const byte MaxSegmentSize = 64;

        /// <summary>
        /// Access to the safety logic module object instance
        /// </summary>
        private readonly ISafetyObject m_safetyObject;

        private readonly ILogger m_logger;
        private readonly IMD5 m_md5;
        private readonly ITimer m_timer;
        private readonly short m_requestTimerCycleTime;
        private readonly short m_timeoutTimeInMs;

        /// <summary>
        /// Last state read by GetCurrentStateInternal; holds the enum default until the first
        /// successful read.
        /// </summary>
        private BoadState m_boardState;

        /// <summary>
        /// Shared lock for OpenConnection, CloseConnection and GetCurrentState.
        /// </summary>
        private readonly object m_syncObject = new object();
        /// <summary>
        /// True from a successful OpenConnection until CloseConnection runs.
        /// </summary>
        private bool m_openConnection;

        /// <summary>
        /// Filled by OpenConnection; until then it is 0 and calls that skip opening use that value.
        /// </summary>
        private byte SlaveAddress;
    }
}
