/*
 * Controls one drive through its device-control and safety services, and implements the
 * DeviceHandle members for motor control, status reads, safety-container transfer, password
 * changes, monitoring data, activity logs and active faults. Most public members catch exceptions,
 * log them at debug level and report failure as false, null or a default value. The container
 * workflow keeps state between calls. StartParameterization sends a container, caches the drive's
 * verification copy and clears the ready flag. SealContainer seals, ends parameterization, waits
 * and sets the flag again. While the flag is clear, ReadSealedContainer returns the cached copy
 * without asking the drive, and a successful sealed read also refreshes identification data in the
 * shared info store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.ExceptionServices;

using Safe.Core;

using Utils;

namespace Safety.Configuration
{
    using GARDEZO = GARDEZO.Core;
    using ILogWriter = NativeBridge.ILogger;
    using DriveInfoStore = App.SafetyConfig.DeviceInfoSet;
    // The drive's safety-board version, which DeviceManager hands on.
    using DriveStatusReporter = App.Configuration.VseVersionBase;
    using TransferResult = Safe.Core.Container.Manager.ContainerError;
    using SafetyMonitoringData = App.SafetyConfig.ProjectConfig;
    using SafetyFunctionStatus = App.SafetyConfig.SafetyFunctionInfo;
    using SafetyFunctionState = Safe.Core.SafetyFunctionStatus;
    using ActivityLogEntry = App.SafetyConfig.LogEntry;
    using FaultEntry = App.SafetyConfig.FaultRecord;
    using FaultField = App.SafetyConfig.NamedValue;
    using OperatingTime = App.SafetyConfig.OperatingTimeValue;
    using DriveStatusFlags = App.Configuration.StatusFlags;
    using DriveOperatingStatus = App.Configuration.SafetyStatus;
    using GeneralSafetyFields = App.SafetyConfig.SpeedReading;
    using ProfiSafeFlags = App.SafetyConfig.AccessFlags;
    using IoParameter = App.SafetyConfig.PortStatus;
    using IoParameterId = App.SafetyConfig.PortKind;
    using IoParameterValue = App.SafetyConfig.ChannelState;

    public partial class DriveSafetyController : DeviceHandle
    {
        /// <summary>
        /// Receives the debug, trace and warning messages written when a drive call fails or
        /// throws. For most public members this log and the return value are the only signs of
        /// failure.
        /// </summary>
        private readonly ILogWriter logger;
        /// <summary>
        /// Shared store whose DeviceInfos and DeviceInfosAsDictionary are both replaced by
        /// mapDriveInfo each time identification data is read and mapped.
        /// </summary>
        private readonly DriveInfoStore driveInfoStore;
        /// <summary>
        /// Receives a labelled binary copy of each container that ReadSealedContainer,
        /// TransferSealedContainer and StartParameterization send to or receive from the drive.
        /// DummyContainerTransfer does not write to it.
        /// </summary>
        private readonly ContainerTrace containerTrace;
        private readonly string name;
        private readonly DriveStatusReporter statusReporter;
        /// <summary>
        /// Most recent container obtained from the drive. It is null until ReadSealedContainer or
        /// StartParameterization succeeds, each success replaces it, and the Container property
        /// exposes it.
        /// </summary>
        private SafetyConfiguration container;
        /// <summary>
        /// Starts true, is cleared by a successful StartParameterization and is set again by a
        /// successful SealContainer. ReadSealedContainer reads it to decide whether to contact the
        /// drive or report the cached container.
        /// </summary>
        private bool containerTransferProcessReady;
        /// <summary>
        /// Every operation in this class goes through this object's DeviceControl, Safety,
        /// FaultDiagnostics, Connection or device-info services. Being internal, it is also
        /// reachable from elsewhere in the assembly.
        /// </summary>
        internal readonly GARDEZO.Drive.IDrive Drive;

        /// <summary>
        /// Only stores the collaborators and does not contact the drive. The ready flag starts
        /// true, so the first ReadSealedContainer call asks the drive for its sealed container
        /// instead of returning a cache that is still null.
        /// </summary>
        public DriveSafetyController(GARDEZO.Drive.IDrive drive_, DriveInfoStore infoStore, ContainerTrace trace, string driveName, DriveStatusReporter reporter, ILogWriter logWriter)
        {
            this.Drive = drive_;
            this.driveInfoStore = infoStore;
            this.containerTrace = trace;
            this.name = driveName;
            this.logger = logWriter;
            this.statusReporter = reporter;
            this.containerTransferProcessReady = true;
        }
        #region DeviceHandle Members

        /// <summary>
        /// Runs a fixed sequence: keep-alive on, active faults reset, speed reference set to 20,
        /// StartMotor with rotation, then StopMotor without flush. There is no try block, so a
        /// drive exception reaches the caller. The fault reset here skips the connection check that
        /// ResetActiveFaults makes.
        /// </summary>
        public void DriveDisarmed(int activeAppId)
        {
            // Keep-alive is set before any command, so the commands that follow are sent with it
            // already on.
            this.Drive.DeviceControl.KeepAlive = true;
            this.Drive.DeviceControl.ResetActiveFaults();            
            // The speed reference is written before StartMotor, so the start uses 20 and not a
            // value left from an earlier call.
            this.Drive.DeviceControl.SpeedReference = 20;                        
            this.Drive.DeviceControl.StartMotor(true);
            this.Drive.DeviceControl.StopMotor(false);
        }

        public string DriveName { get { return this.name; } }
        public DriveStatusReporter StatusReporter { get { return this.statusReporter; } }
        /// <summary>
        /// Public for reading. Only StartParameterization and SealContainer inside this class
        /// change it, through the private setter.
        /// </summary>
        public bool ContainerTransferProcessReady
        {
            get { return this.containerTransferProcessReady; }
            private set { this.containerTransferProcessReady = value; }
        }
        /// <summary>
        /// Reads the connection's protocol state on each access. Any state other than Connected
        /// gives false, and nothing is cached.
        /// </summary>
        public bool IsConnected
        {
            get { return this.Drive.Connection.ProtocolState == GARDEZO.Communication.Media.ProtocolState.Connected; }
        }
        /// <summary>
        /// Queries the drive on every read and returns one flag chosen by priority, not a
        /// combination. See readDeviceStatus for the order.
        /// </summary>
        public DriveStatusFlags CurrentStatusFlags
        {
            get { return this.readDeviceStatus(); }
        }
        /// <summary>
        /// Exposes the cached container through the interface type. It is null until a sealed read
        /// or a parameterization start has succeeded.
        /// </summary>
        public IContainerHolder Container
        {
            get { return this.container; }
        }
        /// <summary>
        /// Unlike CurrentStatusFlags, this ORs every matching flag together. For example, a started
        /// drive with an active alarm and a running motor reports DriveIsRunning | AlarmState |
        /// MotorState. If an exception is thrown, the flags gathered so far are returned with speed
        /// 0.0, because the speed is read only after all the state checks.
        /// </summary>
        public DriveOperatingStatus OperatingStatus
        {
            get
            {
                DriveStatusFlags status = DriveStatusFlags.None;
                double speed_at_current_referece_unit = 0.0;
                try
                {
                    // One status snapshot is read and all four state checks plus the speed come
                    // from it, so they describe the same moment.
                    GARDEZO.Device.Control.IProcessData data = this.Drive.DeviceControl.GetStatus();

                    if (data.DeviceState == GARDEZO.Device.Control.DeviceState.Started)
                    {
                        status |= DriveStatusFlags.DriveIsRunning;
                    }

                    if (data.AlarmState == GARDEZO.Device.Control.AlarmState.Active)
                    {
                        status |= DriveStatusFlags.AlarmState;
                    }

                    if (data.FaultState == GARDEZO.Device.Control.FaultState.Occurred)
                    {
                        status |= DriveStatusFlags.FaultState;
                    }

                    if (data.MotorState == GARDEZO.Device.Control.MotorState.Started)
                    {
                        status |= DriveStatusFlags.MotorState;
                    }

                    // The speed is copied in the drive's reference units as reported, with no
                    // conversion or scaling.
                    speed_at_current_referece_unit = data.ActualSpeedInReferenceUnits;
                    
                }
                catch (Exception ex)
                {
                    logger.LogDebugWrite("Exception occured when reading drive operating status {0}", ex);
                }
                return new DriveOperatingStatus { Status = status, Speed = speed_at_current_referece_unit};
            }
        }
        /// <summary>
        /// Write-only. A failed write is logged and swallowed, so the caller cannot tell whether
        /// the drive accepted the value.
        /// </summary>
        public double SpeedReference
        {
            set
            {
                try
                {
                    this.Drive.DeviceControl.SpeedReference = value;
                }
                catch (Exception ex)
                {
                    logger.LogDebugWrite("Exception occured when setting speed {0}", ex);
                }
            }
        }
        /// <summary>
        /// Passes rotate_motor straight to the drive. An exception is logged and not rethrown, so
        /// the caller gets no sign that the start failed.
        /// </summary>
        public void StartMotor(bool rotate_motor = true)
        {
            try
            {
                this.Drive.DeviceControl.StartMotor(rotate_motor);
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured when starting motor {0}", ex);
            }
        }
        /// <summary>
        /// Passes flush_motor straight to the drive. As with StartMotor, exceptions are only
        /// logged.
        /// </summary>
        public void StopMotor(bool flush_motor = false)
        {
            try
            {
                this.Drive.DeviceControl.StopMotor(flush_motor);
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured when stopping motor {0}", ex);
            }
        }
        /// <summary>
        /// Returns true when a container is available. If the ready flag is clear, it only reports
        /// whether a cache exists and leaves transferError at 0. Otherwise it requests the sealed
        /// container and maps any service error into transferError. On success it traces the bytes,
        /// replaces the cache and refreshes identification. Any exception gives
        /// TransferProcessAborted and false.
        /// </summary>
        public bool ReadSealedContainer(out TransferResult transferError)
        {
            transferError = 0;
            try
            {
                if (!ContainerTransferProcessReady)
                {
                    // No drive call is made here. Between a successful StartParameterization and
                    // SealContainer, the cached verification container is reported instead of a
                    // freshly read sealed one.
                    return (this.container != null);

                }
                // The argument true is passed as given. DummyContainerTransfer makes the same
                // request with false.
                GARDEZO.Common.Return.IServiceReturn<GARDEZO.Safety.IConfigurationDataContainer> result = this.Drive.Safety.RequestSealedContainer(true);
                if (!result.Ok)
                {
                    transferError = getMappedTransferError(result.Error);
                    logger.LogDebugWrite("Reading sealed container failed. Error = {0} ErrorCode = {1}", result.Error, result.ErrorCode);
                    return false;
                }
                // The raw bytes are traced before they are wrapped, so they are recorded even if
                // constructing SafetyConfiguration throws.
                this.containerTrace.ContainerLog("ReadSealedContainer", result.Value.ContainerAsBinary);

                // Replacing the cache here changes what the Container property returns to every
                // caller.
                this.container = new SafetyConfiguration(result.Value);

                // Identification is refreshed only after a successful sealed read. readDriveInfo
                // logs its own failures, so those failures do not change this method's true
                // result.
                readDriveInfo();
                return true;
            }
            catch (Exception ex)
            {
                transferError = TransferResult.TransferProcessAborted;
                logger.LogDebugWrite("Exception occured when Reading sealed container {0}", ex);
                return false;
            }
        }
        /// <summary>
        /// Two drive calls must succeed in order: sealing is requested first, then parameterization
        /// is ended. If either fails, the error is mapped into transferError and the ready flag
        /// stays as it was. If an exception is thrown, the method returns false with transferError
        /// still 0.
        /// </summary>
        public bool SealContainer(out TransferResult transferError)
        {
            transferError = 0;
            try
            {
                GARDEZO.Common.Return.IServiceReturn result = this.Drive.Safety.RequestSealedingOfContainer(); 
                if (!result.Ok)
                {
                    transferError = getMappedTransferError(result.Error);
                    logger.LogDebugWrite("Requesting seal container Failed. Error = {0} ErrorCode = {1}", result.Error, result.ErrorCode);
                    return false;
                }
                // Runs only after sealing succeeded. If sealing fails, the method returns before
                // parameterization is ended.
                result = this.Drive.Safety.EndParameterization();
                if (!result.Ok)
                {
                    transferError = getMappedTransferError(result.Error);
                    logger.LogDebugWrite("Ending parametrization failed. Error = {0} ErrorCode = {1}", result.Error, result.ErrorCode);
                    return false;
                }
                // After both calls succeed, the calling thread is blocked for a fixed 1000 ms
                // before the ready flag is set. A following ReadSealedContainer then asks the
                // drive again instead of returning the cache.
                this.logger.Write("Waiting 1000 ms for ASO2.0 -> Control container transfer");
                System.Threading.Thread.Sleep(1000);
                this.ContainerTransferProcessReady = true;
                return true;
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while Sealing container {0}", ex);
                return false;
            }
            
        }
        /// <summary>
        /// Sends a container to the drive under the given access level. With
        /// writeEndTransferDelimiter true the container must be sealed; that check runs outside the
        /// try, so a null container_ throws to the caller. container_ must be a
        /// SafetyConfiguration, otherwise the cast throws inside the try and false is returned.
        /// isSealed is forwarded unchanged.
        /// </summary>
        public bool TransferSealedContainer(IContainerHolder container_,  string access_level, out TransferResult transferError, out uint transferErrorData, bool writeEndTransferDelimiter = true, bool isSealed = false)
        {

            transferErrorData = 0;
            transferError = 0;
            if (writeEndTransferDelimiter)
            {
                if (!container_.IsSealed){
                    // Rejected before any drive call or trace entry, so nothing reaches the drive.
                    transferError = TransferResult.TransferInputError;
                    return false;
                }
            }

            try
            {
            
                GARDEZO.Safety.IConfigurationDataContainer gardezoContainer = ((SafetyConfiguration)container_).DataContainer;
                this.containerTrace.ContainerLog("WriteSealedContainer", gardezoContainer.ContainerAsBinary);
        
                // This call does not touch the ready flag or the cached container. Only
                // StartParameterization, SealContainer and ReadSealedContainer change those.
                GARDEZO.Common.Return.IServiceReturn transferResult = this.Drive.Safety.TransferSealedContainer(access_level, gardezoContainer, isSealed);
                
                if (!transferResult.Ok)
                {
                    if(transferResult.ErrorData != null)
                    {
                        // The ErrorData bytes are reversed and the first two reversed bytes are
                        // read as a UInt16. On a little-endian host, {0x12, 0x34} becomes {0x34,
                        // 0x12} and gives 0x1234. With {0x01, 0x02, 0x03}, only the last two bytes
                        // count, giving 0x0203. With fewer than two bytes, BitConverter throws and
                        // the method returns false with transferError still 0, because the mapping
                        // below has not run yet.
                        transferErrorData = BitConverter.ToUInt16(Enumerable.Reverse(transferResult.ErrorData).ToArray(), 0);
                    }
                    transferError = getMappedTransferError(transferResult.Error);
                    logger.LogDebugWrite("Transferring Sealed container failed. Error = {0} ErrorCode = {1}, ErrorData = 0x{2:X}", transferResult.Error, transferResult.ErrorCode, transferErrorData);
                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                logger.LogDebugWrite("Exception occured while Transferring Sealed container {0}", ex);
                return false;
            }
        }
        /// <summary>
        /// Opens a parameterization session. The container's CRC is recomputed, the bytes are
        /// traced and then sent with the access level. On success the drive returns a verification
        /// container, which replaces the cache and clears the ready flag, so ReadSealedContainer
        /// serves that copy until SealContainer succeeds. On failure, ErrorData is decoded as in
        /// TransferSealedContainer.
        /// </summary>
        public bool StartParameterization(IContainerHolder container_, string access_level, out TransferResult transferError, out uint transferErrorData)
        {
            transferError = 0;
            transferErrorData = 0;

            try
            // transfer container
            {
                GARDEZO.Safety.IConfigurationDataContainer gardezoContainer = ((SafetyConfiguration)container_).DataContainer;
                // The CRC is updated before tracing and sending, so the trace entry and the drive
                // see the same bytes with a matching checksum.
                gardezoContainer.UpdateCrc32(); //updates the crc
                this.containerTrace.ContainerLog("WriteParametrizationContainer", gardezoContainer.ContainerAsBinary);
                // The drive answers with its own container, which this method keeps instead of the
                // one that was sent.
                GARDEZO.Common.Return.IServiceReturn<GARDEZO.Safety.IConfigurationDataContainer> result = this.Drive.Safety.StartParameterization(access_level, gardezoContainer);

                if (!result.Ok)
                {
                    transferError = getMappedTransferError(result.Error);

                    if (result.ErrorData != null)
                    {
                        // transferError was already set above, so if a short ErrorData makes this
                        // throw, the mapped error survives when the catch returns false.
                        transferErrorData = BitConverter.ToUInt16(Enumerable.Reverse(result.ErrorData).ToArray(), 0);
                    }
                    logger.LogDebugWrite("Loading container failed. Error = {0} ErrorCode = {1}, ErrorData = 0x{2:X}", result.Error, result.ErrorCode, transferErrorData);
                    
                    return false;
                }
                // The flag is cleared before the returned container is wrapped. If wrapping
                // throws, the flag stays clear while the previous container remains cached.
                this.ContainerTransferProcessReady = false;
                this.container = new SafetyConfiguration(result.Value);
                this.containerTrace.ContainerLog("ReadVerificationContainer", result.Value.ContainerAsBinary);

                return true;
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while Starting parameterization {0}", ex);
                return false;
            }
        }
        /// <summary>
        /// Runs a whole session from raw bytes and throws on a failed step instead of returning
        /// false. It creates the container and updates its CRC, starts parameterization, seals,
        /// reads the sealed container back, then ends parameterization. The cached container, the
        /// ready flag and the trace are left alone. The out values are set only if no step throws.
        /// </summary>
        public void DummyContainerTransfer(string accessLevel, byte[] containerToTranfer, out byte[] containerToTransferBackFromDrive, out byte[] sealedContainerFromDrive)
        {

            // base dontainer
            GARDEZO.Safety.IConfigurationDataContainer gardezoContainer = this.Drive.Safety.CreateContainer(containerToTranfer, false, 0);
            // The CRC is recomputed before sending, as in StartParameterization.
            gardezoContainer.UpdateCrc32();

            // tansfer containter with base/'empty' container
            GARDEZO.Common.Return.IServiceReturn<GARDEZO.Safety.IConfigurationDataContainer> resultToContainerTransfer = this.Drive.Safety.StartParameterization(accessLevel, gardezoContainer);
            if (!resultToContainerTransfer.Ok)
            {
                throw (new Exception(string.Format("Loading container failed. Error = {0} ErrorCode = {1}"
                                                    , resultToContainerTransfer.Error, resultToContainerTransfer.ErrorCode)));
            }
            // Raw bytes of the drive's verification container, captured before sealing is
            // requested.
            containerToTransferBackFromDrive = resultToContainerTransfer.Value.ContainerAsBinary;

            // seal it (must be sealed )
            GARDEZO.Common.Return.IServiceReturn resultToContainerSealing = this.Drive.Safety.RequestSealedingOfContainer();
            if (!resultToContainerSealing.Ok)
            {
                throw (new Exception(string.Format("Loading container failed. Error = {0} ErrorCode = {1}"
                                                    , resultToContainerSealing.Error, resultToContainerSealing.ErrorCode)));
            }
            
            // get sealed container from drive
            resultToContainerTransfer = this.Drive.Safety.RequestSealedContainer(false);
            if (!resultToContainerTransfer.Ok)
            {
                throw (new Exception(string.Format("Loading sealed container failed. Error = {0} ErrorCode = {1}"
                                                    , resultToContainerTransfer.Error, resultToContainerTransfer.ErrorCode)));
            }
            // Sealed bytes read back after sealing. Parameterization is ended only when every step
            // before it succeeded, because each failure before this point throws.
            sealedContainerFromDrive = resultToContainerTransfer.Value.ContainerAsBinary;

            // end container session
            GARDEZO.Common.Return.IServiceReturn resultToEndParameterization3 = this.Drive.Safety.EndParameterization();
        }
        /// <summary>
        /// Changes the password at UserLevel.Admin. It returns the service's Ok flag, logging the
        /// error when that flag is false, and returns false on any exception.
        /// </summary>
        public bool ChangeAdminPassword(string currentPassword, string newPassword)
        {
            try
            {
                GARDEZO.Common.Return.IServiceReturn result = this.Drive.Safety.ChangeUserPassword(currentPassword, GARDEZO.Safety.UserLevel.Admin, newPassword);
                if (!result.Ok)
                {
                    logger.LogDebugWrite("Failed to Change Admin password Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                }
                return result.Ok;
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to change Admin password! {0}", ex);
                return false;
            }
        }
        /// <summary>
        /// Follows the same flow as ChangeAdminPassword but targets UserLevel.Service.
        /// </summary>
        public bool ChangeServicePassword(string currentPassword, string newPassword)
        {
            try
            {
                GARDEZO.Common.Return.IServiceReturn result = this.Drive.Safety.ChangeUserPassword(currentPassword, GARDEZO.Safety.UserLevel.Service, newPassword);

                if (!result.Ok)
                {
                    logger.LogDebugWrite("Failed to Change Service password Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                }

                return result.Ok;
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to change Service password! {0}", ex);
                return false;
            }            
        }
        /// <summary>
        /// Returns null when the service reports an error or the request throws. If
        /// mapMonitoringData throws partway, the partly filled object created just before the call
        /// is returned, not null.
        /// </summary>
        public SafetyMonitoringData ReadMonitoringData()
        {
            SafetyMonitoringData Values = null;
            try
            {
                GARDEZO.Common.Return.IServiceReturn<GARDEZO.Safety.IMonitoringData> result = this.Drive.Safety.GetRunTimeMonitoringData();
                if (result.Ok)
                {
                    Values = new SafetyMonitoringData();
                    mapMonitoringData(result.Value, Values);
                }
                else
                {
                    logger.LogDebugWrite("Failed to Read monitoring dta Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                }
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to Get Monitoring data {0}", ex);
            }
            return Values;
        }
        /// <summary>
        /// On failure readLog stays null. The converter latches are reset only after a successful
        /// read and before any item is converted.
        /// </summary>
        public bool ReadActivityLog(out IList<ActivityLogEntry> readLog)
        {
            readLog = null;
            try
            {
                // 0xFF is passed to the log read as given.
                GARDEZO.Common.Return.IServiceReturn<IList<GARDEZO.Safety.ActivityLog.IActivityLogItem>> result = this.Drive.Safety.ReadActivityLog(0xFF);
                if (!result.Ok)
                {
                    logger.LogDebugWrite("Failed to read Activity log Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                    return false;
                }
                else
                {
                    // The reset runs before mapActivityLog, so the conversions below start from
                    // cleared latches and not from state left by an earlier read.
                    ActivityLogConverter.ResetLatches();
                }
                readLog = mapActivityLog(result.Value);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to Read Activity log! {0}", ex);
                return false;
            }
        }
        /// <summary>
        /// Builds one FaultEntry for each non-empty fault group. A nested element with more than
        /// one child holds a timestamp or a set of values; a plain element holds one named value.
        /// Fields are read only on ApplicationSigma, so on other types each non-empty group becomes
        /// an entry with default fields. An exception returns false, and activeFaults may then hold
        /// the entries built so far.
        /// </summary>
        public bool ReadActiveFaults(out IList<FaultEntry> activeFaults)
        {
            activeFaults = null;

            // Set after GetFaults but before its result is checked, so an exception from reading
            // the connection's device type also ends in false.
            bool isUnitSigma = false;

            // Set only when a Subcode element is parsed. The Module, Submodule, Source,
            // FaultNumber, SourceText and SafetyFunction rules test its 0x8000 bit. It is declared
            // outside the fault loop, so it keeps its last value across faults until another
            // Subcode is parsed.
            int subFaultCode = 0;
            
            // Holds the parsed Ftype bits of the current fault and is reset to 0 for each fault.
            // Fclass and FaultSubcode therefore see the Ftype only if it comes earlier in the same
            // group.
            int fault_class = 0;

            try
            {
                GARDEZO.Common.Return.IServiceReturn<IList<GARDEZO.Common.Fault.IFaultElement>> result = this.Drive.FaultDiagnostics.GetFaults(GARDEZO.Drive.Fault.Faults.Active);

                if (this.Drive.Connection.DeviceType == GARDEZO.Common.Identification.DeviceType.ApplicationSigma)
                {
                    isUnitSigma = true;
                }

                if (!result.Ok)
                {
                    logger.LogDebugWrite("Failed to read active faults Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                    return false;
                }
                else
                {
                    // A null or empty fault list falls through to return true with activeFaults
                    // still null, not an empty list.
                    if (result.Value != null)
                    {
                        if (result.Value.Count > 0)
                        {
                            activeFaults = new List<FaultEntry>();

                            for (int i = 0; i < result.Value.Count; i++)
                            {
                                // Groups with no elements add nothing to activeFaults.
                                if (result.Value[i].Count > 0)
                                {
                                    fault_class = 0;
                                    FaultEntry newFaults = new FaultEntry();

                                    for (int j = 0; j < result.Value[i].Count; j++)
                                    {
                                        // Nested elements are told apart by child count: 5 means
                                        // an operating time, 8 a history timestamp, and any other
                                        // count above 1 a set of status values. Each case ends
                                        // with continue, so nested elements never reach the
                                        // plain-value handling below.
                                        if (result.Value[i][j].Count > 1)
                                        {
                                            if (isUnitSigma)
                                            {
                                                newFaults.TranslationNeeded = true;

                                                switch (result.Value[i][j].Count)
                                                {
                                                    case 5:
                                                        // All five keys must be present, otherwise nothing
                                                        // is set. For example, Year 2, Day 3, Hour 4, Minute
                                                        // 5 and Second 6 give TimeSpan(3, 4, 5, 6), which is
                                                        // 3 days 04:05:06, with the year 2 stored beside it
                                                        // because TimeSpan has no year part. A non-numeric
                                                        // value makes int.Parse throw, and the whole read
                                                        // then returns false.
                                                        if(result.Value[i][j].Contains("Year") && result.Value[i][j].Contains("Day") && result.Value[i][j].Contains("Hour") && result.Value[i][j].Contains("Minute") && result.Value[i][j].Contains("Second"))
                                                        {
                                                            int operatingTimeYear = int.Parse(result.Value[i][j]["Year"].Value);
                                                            int operatingTimeDay = int.Parse(result.Value[i][j]["Day"].Value);
                                                            int operatingTimeHour = int.Parse(result.Value[i][j]["Hour"].Value);
                                                            int operatingTimeMinute = int.Parse(result.Value[i][j]["Minute"].Value);
                                                            int operatingTimeSecond = int.Parse(result.Value[i][j]["Second"].Value);

                                                            var operating_period = new TimeSpan(operatingTimeDay, operatingTimeHour, operatingTimeMinute, operatingTimeSecond);

                                                            newFaults.OperatingTime = new OperatingTime(result.Value[i][j].Name, operating_period, operatingTimeYear);
                                                        }
                                                        continue;
                                                    case 8:
                                                        // Only six of the eight children are read. Year and
                                                        // Month must both be above 0, otherwise Date is left
                                                        // unset. An impossible combination, such as day 31
                                                        // in a 30-day month, makes the DateTime constructor
                                                        // throw, which ends the read in false.
                                                        if (result.Value[i][j].Contains("Year") && result.Value[i][j].Contains("Month") && result.Value[i][j].Contains("Day") && result.Value[i][j].Contains("Hour") && result.Value[i][j].Contains("Minute") && result.Value[i][j].Contains("Second"))
                                                        {
                                                            int historyItemTimeYear = int.Parse(result.Value[i][j]["Year"].Value);
                                                            int historyItemTimeMonth = int.Parse(result.Value[i][j]["Month"].Value);
                                                            int historyItemTimeDay = int.Parse(result.Value[i][j]["Day"].Value);
                                                            int historyItemTimeHour = int.Parse(result.Value[i][j]["Hour"].Value);
                                                            int historyItemTimeMinute = int.Parse(result.Value[i][j]["Minute"].Value);
                                                            int historyItemTimeSecond = int.Parse(result.Value[i][j]["Second"].Value);

                                                            if(historyItemTimeYear > 0 && historyItemTimeMonth > 0)
                                                            {
                                                                newFaults.Date = new DateTime(historyItemTimeYear, historyItemTimeMonth, historyItemTimeDay, historyItemTimeHour, historyItemTimeMinute, historyItemTimeSecond);
                                                            }
                                                            
                                                        }
                                                        continue;
                                                    default:
                                                        // Each child becomes a FaultField only if its name
                                                        // is listed below. Any other name is dropped by
                                                        // setting faultContent to null.
                                                        for (int k = 0; k < result.Value[i][j].Count; k++)
                                                        {
                                                            string name = result.Value[i][j][k].Name;
                                                            string value = result.Value[i][j][k].Value;

                                                            var faultContent = new FaultField(name, value);

                                                            switch (name)
                                                            {
                                                                case "Ready":
                                                                case "Run":
                                                                case "Direction":
                                                                case "Fault":
                                                                case "Warning":
                                                                case "AtReference":
                                                                case "ZeroSpeed":
                                                                    // Boolean-like values are normalised: "True" in any
                                                                    // letter case becomes "1", and anything else, such
                                                                    // as "False" or "yes", becomes "0".
                                                                    if (faultContent.Value.ToLower() == "true")
                                                                    {
                                                                        faultContent.Value = "1";
                                                                    }
                                                                    else
                                                                    {
                                                                        faultContent.Value = "0";
                                                                    }
                                                                    break;

                                                                // These names keep their raw value and only gain a
                                                                // display unit. For example, MotorCurrent "12.5" is
                                                                // stored as value "12.5" with unit "A".
                                                                case "FreqOut":
                                                                    faultContent.Unit = "Hz";
                                                                    break;

                                                                case "MotorCurrent":
                                                                    faultContent.Unit = "A";
                                                                    break;

                                                                case "MotorVoltage":
                                                                    faultContent.Unit = "V";
                                                                    break;

                                                                case "MotorPower":
                                                                    faultContent.Unit = "%";
                                                                    break;

                                                                case "MotorTorque":
                                                                    faultContent.Unit = "%";
                                                                    break;

                                                                case "DCVoltage":
                                                                    faultContent.Unit = "V";
                                                                    break;

                                                                case "UnitTemperature":
                                                                    faultContent.Unit = "C";
                                                                    break;

                                                                default:
                                                                    faultContent = null;
                                                                    break;
                                                            }
                                                            if (faultContent != null)
                                                            {
                                                                newFaults.Parameters.Add(faultContent);
                                                            }
                                                        }
                                                        continue;
                                                }

                                            }
                                            else
                                            {
                                                // On types other than ApplicationSigma, nested
                                                // elements are skipped entirely and add nothing to
                                                // the entry.
                                                continue;
                                            }
                                        }

                                        // Plain elements with an empty value are ignored before
                                        // their name is looked at, including Fcode and Ftype.
                                        if (result.Value[i][j].Value != "")
                                        {
                                            if (isUnitSigma)
                                            {
                                                // The flag is set again for every non-empty plain
                                                // element. It ends up true for any ApplicationSigma
                                                // fault that has at least one element with a value.
                                                newFaults.TranslationNeeded = true;

                                                string name = result.Value[i][j].Name;
                                                string value = result.Value[i][j].Value;

                                                switch (name)
                                                {
                                                    case "Fcode":
                                                        newFaults.CodeValue = value;
                                                        break;

                                                    case "FaultText":
                                                        newFaults.FaultValue = value;
                                                        break;

                                                    // Ftype is kept as a bit set for the later rules and
                                                    // is not shown as a parameter.
                                                    case "Ftype":
                                                        fault_class = int.Parse(value);
                                                        break;

                                                    // Fclass becomes a label, and class 1 is split by
                                                    // bit 0x08 of the Ftype read so far. Ftype "40"
                                                    // (0x28) followed by Fclass "1" gives "Autoreset
                                                    // Fault (FT)", while Ftype "32" (0x20) gives
                                                    // "Autoreset Alarm (AR)". A class other than 0, 1 or
                                                    // 2 sets TypeValue to an empty string.
                                                    case "Fclass":
                                                        string classValue = "";
                                                        int class_ = int.Parse(value);
                                                        switch (class_)
                                                        {
                                                            case 0: // Fault
                                                                classValue = "Fault (F)";
                                                                break;
                                                            case 1: // Alarm
                                                                if ((fault_class & 8) == 8)
                                                                {
                                                                    classValue = "Autoreset Fault (FT)";
                                                                }
                                                                else
                                                                {
                                                                    classValue = "Autoreset Alarm (AR)";
                                                                }
                                                                break;
                                                            case 2: // Warning
                                                                classValue = "Warning (A)";
                                                                break;
                                                        }
                                                        newFaults.TypeValue = classValue;
                                                        break;

                                                    default:
                                                        // Empty values were filtered out above, so every
                                                        // remaining name reaches the rules below. Only the
                                                        // names those rules keep become parameters.
                                                        if (value != "")
                                                        {
                                                            var faultContent = new FaultField(name, value);
                                                            int deviceLocation = 0;
                                                            switch (name)
                                                            {
                                                                // The subcode is stored for the later rules and is
                                                                // never shown itself.
                                                                case "Subcode":
                                                                    subFaultCode = int.Parse(value);
                                                                    faultContent = null;
                                                                    break;

                                                                // Shown, renamed to Subcode, only when Ftype has bit
                                                                // 0x20 and not bit 0x80; bit 0x01 picks the prefix.
                                                                // For value "7": Ftype 0x21 gives "A 7", Ftype 0x20
                                                                // gives "S 7", and Ftype 0xA0 drops the field.
                                                                case "FaultSubcode":
                                                                    if (((fault_class & 0x20) != 0x20) || ((fault_class & 0x80) == 0x80))
                                                                    {
                                                                        faultContent = null;
                                                                        break;
                                                                    }
                                                                    faultContent.Name = "Subcode";
                                                                    if ((fault_class & 0x01) == 0x01)
                                                                    {
                                                                        faultContent.Value = "A " + faultContent.Value;
                                                                    }
                                                                    else
                                                                    {
                                                                        faultContent.Value = "S " + faultContent.Value;
                                                                    }
                                                                    break;

                                                                // Hidden when both the stored subcode's 0x8000 bit
                                                                // and Ftype's 0x80 bit are set. Otherwise the number
                                                                // becomes a module label, so "4" gives "Control",
                                                                // while numbers without a label, such as "12", keep
                                                                // their raw text.
                                                                case "Module":
                                                                    if ((subFaultCode & 0x8000) == 0x8000 && (fault_class & 0x80) == 0x80)
                                                                    {
                                                                        faultContent = null;
                                                                        break;
                                                                    }
                                                                    deviceLocation = int.Parse(value);

                                                                    switch (deviceLocation)
                                                                    {
                                                                        case 0x0000:
                                                                            faultContent.Value = "-";
                                                                            break;

                                                                        case 0x0001:
                                                                            faultContent.Value = "Power";
                                                                            break;

                                                                        case 0x0002:
                                                                            faultContent.Value = "Power1";
                                                                            break;

                                                                        case 0x0003:
                                                                            faultContent.Value = "Power2";
                                                                            break;

                                                                        case 0x0004:
                                                                            faultContent.Value = "Control";
                                                                            break;

                                                                        case 0x0005:
                                                                            faultContent.Value = "Expander";
                                                                            break;

                                                                        case 0x0006:
                                                                            faultContent.Value = "Adapter";
                                                                            break;

                                                                        case 0x0007:
                                                                            faultContent.Value = "Starcoupler";
                                                                            break;

                                                                        case 0x0008:
                                                                            faultContent.Value = "Software";
                                                                            break;

                                                                        case 0x0009:
                                                                            faultContent.Value = "Motor";
                                                                            break;

                                                                        case 0x000A:
                                                                            faultContent.Value = "Power3";
                                                                            break;

                                                                        case 0x000B:
                                                                            faultContent.Value = "Power4";
                                                                            break;

                                                                        default:

                                                                            break;
                                                                    }
                                                                    break;

                                                                // Uses the same hiding rule as Module with its own
                                                                // labels. For example, "6" gives "Slot A", and
                                                                // unlisted numbers keep their raw text.
                                                                case "Submodule":
                                                                    if ((subFaultCode & 0x8000) == 0x8000 && (fault_class & 0x80) == 0x80)
                                                                    {
                                                                        faultContent = null;
                                                                        break;
                                                                    }
                                                                    deviceLocation = int.Parse(value);

                                                                    switch (deviceLocation)
                                                                    {
                                                                        case 0x0000:
                                                                            faultContent.Value = "-";
                                                                            break;

                                                                        case 0x0001:
                                                                            faultContent.Value = "Unit";
                                                                            break;

                                                                        case 0x0002:
                                                                            faultContent.Value = "Board";
                                                                            break;

                                                                        case 0x0003:
                                                                            faultContent.Value = "U-phase";
                                                                            break;

                                                                        case 0x0004:
                                                                            faultContent.Value = "V-phase";
                                                                            break;

                                                                        case 0x0005:
                                                                            faultContent.Value = "W-phase";
                                                                            break;

                                                                        case 0x0006:
                                                                            faultContent.Value = "Slot A";
                                                                            break;

                                                                        case 0x0007:
                                                                            faultContent.Value = "Slot B";
                                                                            break;

                                                                        case 0x0008:
                                                                            faultContent.Value = "Slot C";
                                                                            break;

                                                                        case 0x0009:
                                                                            faultContent.Value = "Slot D";
                                                                            break;

                                                                        case 0x00A:
                                                                            faultContent.Value = "Slot E";
                                                                            break;

                                                                        case 0x000B:
                                                                            faultContent.Value = "Application";
                                                                            break;

                                                                        default:

                                                                            break;
                                                                    }
                                                                    break;

                                                                // These three names are shown only when both the
                                                                // stored subcode's 0x8000 bit and Ftype's 0x80 bit
                                                                // are set. That is the opposite of the Module and
                                                                // Submodule rule.
                                                                case "Source":
                                                                case "FaultNumber":
                                                                case "SourceText":
                                                                    if ((subFaultCode & 0x8000) != 0x8000 || (fault_class & 0x80) != 0x80)
                                                                    {
                                                                        faultContent = null;
                                                                    }
                                                                    break;

                                                                // Needs Ftype bit 0x80 and requires the subcode's
                                                                // 0x8000 bit to be clear. For the same subcode and
                                                                // Ftype values, it therefore never appears alongside
                                                                // Source, FaultNumber or SourceText.
                                                                case "SafetyFunction":
                                                                    if ((subFaultCode & 0x8000) == 0x8000 || (fault_class & 0x80) != 0x80)
                                                                    {
                                                                        faultContent = null;
                                                                    }
                                                                    break;

                                                                default:
                                                                    faultContent = null;
                                                                    break;
                                                            }

                                                            if (faultContent != null)
                                                            {
                                                                newFaults.Parameters.Add(faultContent);
                                                            }
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    // The entry is added even when none of its fields were filled.
                                    activeFaults.Add(newFaults);
                                }
                            }

                        }
                    }
                }

                // Also reached when the drive reported no faults, in which case the caller
                // receives true with a null list.
                return true;

            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to read active faults! {0}", ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Checks the connection first and, when disconnected, only logs a warning without sending
        /// a command. Exceptions are logged and swallowed, so the caller gets no result either way.
        /// </summary>
        public void ResetActiveFaults()
        {
            try
            {
                if (this.Drive.Connection.ProtocolState == GARDEZO.Communication.Media.ProtocolState.Connected)
                {
                    this.Drive.DeviceControl.ResetActiveFaults();
                }
                else
                {
                    logger.WriteWarning("Failed to reset active faults. No connection to device.");
                }
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while trying to reset active faults! {0}", ex);
            }
        }


        /// <summary>
        /// Produces one entry per source item, in the same order, each built by
        /// ActivityLogConverter. A null list throws here, and ReadActivityLog catches that.
        /// </summary>
        private List<ActivityLogEntry> mapActivityLog(IList<GARDEZO.Safety.ActivityLog.IActivityLogItem> sourceLog)
        {
            List<ActivityLogEntry> readLog = new List<ActivityLogEntry>();

            foreach (GARDEZO.Safety.ActivityLog.IActivityLogItem item in sourceLog)
            {
                readLog.Add(ActivityLogConverter.CreateActivityLogRecord(item));
            }
            return readLog;
        }
        /// <summary>
        /// Returns Undefined when the service reports an error or throws, so a failed read looks
        /// the same as an unknown board state. A successful read is logged at trace level.
        /// </summary>
        private VseBoardState readVseBoardState()
        {
            VseBoardState vse_state = VseBoardState.Undefined;
            try
            {
                GARDEZO.Common.Return.IServiceReturn<GARDEZO.Safety.IBoardState> result = this.Drive.Safety.GetBoardState();
                if (!result.Ok)
                {
                    logger.LogDebugWrite("Failed to read VSE-Board state  Error {0}, ErrorCode {1}", result.Error, result.ErrorCode);
                }
                else
                {
                    vse_state = map_vseboardstate(result.Value.State);

                    logger.LogTraceWrite("VSE-State={0}", vse_state);
                }
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite(string.Format("Exception occured while reading VSE-Board state {0}", ex));
            }
            return vse_state;
        }
        /// <summary>
        /// Maps the four known board states one to one. Any other value becomes Undefined.
        /// </summary>
        private VseBoardState map_vseboardstate(GARDEZO.Safety.BoadState state)
        {
            switch (state)
            {
                case GARDEZO.Safety.BoadState.Operational: return VseBoardState.Operational;
                case GARDEZO.Safety.BoadState.Operational_Fail: return VseBoardState.OperationalFail;
                case GARDEZO.Safety.BoadState.FailSafe: return VseBoardState.FailSafe;
                case GARDEZO.Safety.BoadState.FailSafe_Fail: return VseBoardState.FailSafeFail;
                default: return VseBoardState.Undefined;
            }
        }
        /// <summary>
        /// Reads all identification entries through the IDevice view of the drive and hands them to
        /// mapDriveInfo. An empty result or an exception is only logged and never reported to the
        /// caller.
        /// </summary>
        private void readDriveInfo()
        {
            try
            {
                IList<GARDEZO.Device.Identification.IDeviceInfo> result = ((GARDEZO.Device.IDevice)this.Drive).DeviceInfo.GetAllInfos();

                if (!mapDriveInfo(result))
                {
                    logger.LogDebugWrite("Device returned empty DriveInfo");
                }
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured when reading drive info from device {0}", ex);
            }
        }
        /// <summary>
        /// Each safety function starts as Undefined. An activity bit makes it FunctionActive and
        /// takes precedence over its reached bit, which gives FunctionTerminated. For example,
        /// StoActivity false with StoReached true gives FunctionTerminated, and both true gives
        /// FunctionActive.
        /// </summary>
        private void mapMonitoringData(GARDEZO.Safety.IMonitoringData sourceData, SafetyMonitoringData targetData)
        {
            GARDEZO.Safety.IMonitoringData data = (GARDEZO.Safety.IMonitoringData)sourceData;
            SafetyFunctionStatus sarStatus = new SafetyFunctionStatus(SafetyFunctionId.Sar, SafetyFunctionState.Undefined);
            SafetyFunctionStatus sbcStatus = new SafetyFunctionStatus(SafetyFunctionId.Sbc, SafetyFunctionState.Undefined);
            SafetyFunctionStatus sdiStatus = new SafetyFunctionStatus(SafetyFunctionId.Sdi, SafetyFunctionState.Undefined);
            SafetyFunctionStatus sls1status = new SafetyFunctionStatus(SafetyFunctionId.Sls1, SafetyFunctionState.Undefined);
            SafetyFunctionStatus smsStatus = new SafetyFunctionStatus(SafetyFunctionId.Sms, SafetyFunctionState.Undefined);
            SafetyFunctionStatus sosStatus = new SafetyFunctionStatus(SafetyFunctionId.Sos, SafetyFunctionState.Undefined);
            SafetyFunctionStatus sqsStatus = new SafetyFunctionStatus(SafetyFunctionId.Sqs, SafetyFunctionState.Undefined);
            SafetyFunctionStatus ss1Status = new SafetyFunctionStatus(SafetyFunctionId.Ss1, SafetyFunctionState.Undefined);
            SafetyFunctionStatus ss2Status = new SafetyFunctionStatus(SafetyFunctionId.Ss2, SafetyFunctionState.Undefined);
            SafetyFunctionStatus ssrStatus = new SafetyFunctionStatus(SafetyFunctionId.Ssr, SafetyFunctionState.Undefined);
            SafetyFunctionStatus stoStatus = new SafetyFunctionStatus(SafetyFunctionId.Sto, SafetyFunctionState.Undefined);
            SafetyFunctionStatus ssmStatus = new SafetyFunctionStatus(SafetyFunctionId.Ssm, SafetyFunctionState.Undefined);
            // Design, OpModeDependency and ConfigurationMode are never updated in this method, so
            // they are reported as Undefined.
            SafetyFunctionStatus dmStatus = new SafetyFunctionStatus(SafetyFunctionId.Design, SafetyFunctionState.Undefined);
            SafetyFunctionStatus odStatus = new SafetyFunctionStatus(SafetyFunctionId.OpModeDependency, SafetyFunctionState.Undefined);
            SafetyFunctionStatus cmStatus = new SafetyFunctionStatus(SafetyFunctionId.ConfigurationMode, SafetyFunctionState.Undefined);

            if (data.SfStatus6.SarActivity) sarStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus8.SarReached) sarStatus.Status = SafetyFunctionState.FunctionTerminated;

            // SBC and SOS have only reached bits here, so they are either FunctionTerminated or
            // Undefined and never FunctionActive.
            if (data.SfStatus8.SbcReached) sbcStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus6.SdiMinusActivity || data.SfStatus6.SdiPlusActivity) sdiStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus8.SdiMinusReached || data.SfStatus8.SdiPlusReached) sdiStatus.Status = SafetyFunctionState.FunctionTerminated;

            // All three SLS limits are folded into the single Sls1 entry. Any of the three
            // activity bits makes it active; otherwise any of the three reached bits makes it
            // terminated.
            if (data.SfStatus5.Sls1Activity || data.SfStatus5.Sls2Activity || data.SfStatus5.Sls3Activity) sls1status.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.Sls1Reached || data.SfStatus7.Sls2Reached || data.SfStatus7.Sls3Reached) sls1status.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus6.SmsActivity) smsStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus8.SmsReached) smsStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus8.SosReached) sosStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus5.SqsActivity) sqsStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.SqsReached) sqsStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus5.Ss1Activity) ss1Status.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.Ss1Reached) ss1Status.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus5.Ss2Activity) ss2Status.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.Ss2Reached) ss2Status.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus5.SsrActivity) ssrStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.SsrReached) ssrStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus5.StoActivity) stoStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus7.StoReached) stoStatus.Status = SafetyFunctionState.FunctionTerminated;

            if (data.SfStatus6.SsmActivity) ssmStatus.Status = SafetyFunctionState.FunctionActive;
            else if (data.SfStatus8.SsmReached) ssmStatus.Status = SafetyFunctionState.FunctionTerminated;

            // The list has 15 entries in this fixed order regardless of the data, so callers can
            // rely on its length and order.
            targetData.SafetyFunctions = new List<SafetyFunctionStatus>
                {
                    sarStatus, sbcStatus, sdiStatus, sls1status,
                    smsStatus, sosStatus, sqsStatus, ss1Status,
                    ss2Status, ssrStatus, stoStatus, ssmStatus, dmStatus, odStatus, cmStatus
                };

            // Both speeds are copied as received. The PROFIsafe state is reduced to a single flag
            // by mapProfiSafeStatus.
            targetData.GeneralFields = new GeneralSafetyFields(data.SfEncoderSpeed,  data.SfEstimatedSpeed, this.mapProfiSafeStatus(data.ProfiSafeStatusValid, data.ProfiSafeStatus));
            
            // Digital input states come from SfStatus9, and STO is appended last. STO is Active
            // whenever its reached bit is set, regardless of its activity bit.
            targetData.IoParameters = ActivityLogConverter.BuildDigitalInputStates(sourceData.SfStatus9);
            targetData.IoParameters.Add(new IoParameter(IoParameterId.SafeTorqueOff, (data.SfStatus7.StoReached) ? IoParameterValue.Active : IoParameterValue.NotActive));

        }
        /// <summary>
        /// Returns the first condition that is set, in a fixed order: VSE fault, CRC fault,
        /// watchdog fault, fail state, otherwise client mode. For example, CRC and watchdog faults
        /// together give SFB_COMMS_CRC. When validstatus is false, source is not read at all and
        /// UNDEFINED is returned.
        /// </summary>
        private ProfiSafeFlags mapProfiSafeStatus(bool validstatus, GARDEZO.Safety.Monitoring.IProfiSafeStatus source)
        {

            if (validstatus)
            {
                if (source.VseInFault) return ProfiSafeFlags.SFB_GOTO_VSE_FAULT;
                if (source.CommunicationCrcFault) return ProfiSafeFlags.SFB_COMMS_CRC;
                if (source.CommunicationWatchDogFault) return ProfiSafeFlags.SFB_COMMS_WATCHDOG;
                if (source.VseInFailState) return ProfiSafeFlags.SFB_WAIT_RESTART_VSE;
                return ProfiSafeFlags.VSE_IN_SAFETY_CLIENT_MODE;
            }
            return ProfiSafeFlags.UNDEFINED;
        }
        /// <summary>
        /// Entries are mapped in list order. Several device types share one id (for example
        /// SafetyVersion and SafetyBoardVersion), and ApplicationVersion is also set from
        /// DriveAdapter2; the entry mapped last keeps the id. An empty or null list returns false
        /// and leaves the store unchanged.
        /// </summary>
        private bool mapDriveInfo(IList<GARDEZO.Device.Identification.IDeviceInfo> sourceInfo)
        {
            if (sourceInfo != null && sourceInfo.Count > 0)
            {
                List<GardezoDeviceInfo> gardezoDeviceInfos = new List<GardezoDeviceInfo>();
                Dictionary<DriveInfoId, string> deviceInfosAsDictionary = new Dictionary<DriveInfoId, string>();

                foreach (GARDEZO.Device.Identification.IDeviceInfo item in sourceInfo)
                {
                    // Every entry goes into the XML list whether or not it maps to a dictionary
                    // id; only the dictionary is filtered.
                    gardezoDeviceInfos.Add(new GardezoDeviceInfo(item));

                    // A DriveAdapter2 value is read as the active application number, and the
                    // three application fields come from the matching DriveApplicationN entries
                    // anywhere in the list. For example, "3" uses DriveApplication3Version, Type
                    // and Serial. If any of the three is missing, none of the application ids is
                    // written.
                    if (item.Type == GARDEZO.Device.Identification.DeviceInfoType.DriveAdapter2)
                    {
                        string version, type, serial;
                        if (getAppInfoForActiveApplicationId(item.Value, sourceInfo, out version, out type, out serial))
                        {
                            deviceInfosAsDictionary[DriveInfoId.ApplicationVersion] = version;
                            deviceInfosAsDictionary[DriveInfoId.ApplicationType] = type;
                            deviceInfosAsDictionary[DriveInfoId.ApplicationSerial] = serial;
                        }
                    }
                    else
                    {
                        DriveInfoId infoValue;
                        // Types without a mapping add nothing to the dictionary.
                        if (getDriveInfoType(item, out infoValue))
                        {
                            switch (infoValue)
                            {
                                // The indexer overwrites instead of throwing on a duplicate id, so
                                // repeated or paired types are allowed.
                                default: deviceInfosAsDictionary[infoValue] = item.Value; break;
                            }
                        }
                    }
                }

                // Both store properties are replaced together. If XML serialisation fails,
                // DeviceInfos becomes null while the dictionary is still written.
                this.driveInfoStore.DeviceInfos = createTargetDeviceXmlBinary(gardezoDeviceInfos);
                this.driveInfoStore.DeviceInfosAsDictionary = deviceInfosAsDictionary;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Accepts only numbers 1 to 10. Non-numeric, zero, negative or larger ids log a message
        /// and return false with all three outputs empty. Lookups run in the order version, type,
        /// serial and stop at the first miss. On failure the missed output is null and any later
        /// ones stay empty, so callers use the outputs only when true is returned.
        /// </summary>
        private bool getAppInfoForActiveApplicationId(string activeApplicationId, IList<GARDEZO.Device.Identification.IDeviceInfo> sourceInfo, out string version, out string type, out string serial)
        {
            bool success = false;

            version = string.Empty;
            type = string.Empty;
            serial = string.Empty;


            int id = 0;
            // TryParse rejects text such as "A1" or " " without throwing, and the id > 0 test
            // rules out zero and negative numbers.
            if (int.TryParse(activeApplicationId, out id) == true && id > 0)
            {
                if (id <= 10)
                {
                    switch (id)
                    {
                        case 1:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication1Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication1Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication1Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 2:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication2Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication2Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication2Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 3:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication3Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication3Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication3Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 4:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication4Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication4Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication4Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 5:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication5Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication5Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication5Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 6:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication6Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication6Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication6Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 7:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication7Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication7Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication7Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 8:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication8Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication8Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication8Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 9:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication9Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication9Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication9Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                        case 10:
                            if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication10Version, out version))
                                if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication10Type, out type))
                                    if (getSigmaInfosFromSourceByType(sourceInfo, GARDEZO.Device.Identification.DeviceInfoType.DriveApplication10Serial, out serial))
                                    {
                                        success = true;
                                    }
                            break;
                    }
                }
            }

            if (success == false)
            {
                // One message covers every failure path, whether a bad id or a missing entry, and
                // it includes the raw text as received.
                logger.LogDebugWrite("Failed to get application info for Active application with id {0}", activeApplicationId);
            }

            return success;
        }
        /// <summary>
        /// Linear search that returns the first entry of the requested type and ignores any later
        /// duplicates. value is null when nothing matches.
        /// </summary>
        private bool getSigmaInfosFromSourceByType(IList<GARDEZO.Device.Identification.IDeviceInfo> sourceInfo, GARDEZO.Device.Identification.DeviceInfoType type, out string value)
        {
            foreach (GARDEZO.Device.Identification.IDeviceInfo info in sourceInfo)
            {
                if (info.Type == type)
                {
                    value = info.Value;
                    return true;
                }
            }
            value = null;
            return false;
        }
        /// <summary>
        /// Collapses paired device-info types onto one id. For example, VSE1BoardPartnumber and
        /// VSE1Partnumber both give VSE1Partnumber. Unknown types return false with the id left at
        /// 0.
        /// </summary>
        private bool getDriveInfoType(GARDEZO.Device.Identification.IDeviceInfo sourceInfo, out Safe.Core.DriveInfoId targetDriveInfoId)
        {
            targetDriveInfoId = 0;
          
            switch (sourceInfo.Type)
            {
                case GARDEZO.Device.Identification.DeviceInfoType.AdapterModuleType: targetDriveInfoId = Safe.Core.DriveInfoId.Adapter; break;
                case GARDEZO.Device.Identification.DeviceInfoType.AdapterPartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.AdapterId; break;
                case GARDEZO.Device.Identification.DeviceInfoType.AdapterSerial: targetDriveInfoId = Safe.Core.DriveInfoId.AdapterSerial; break;
                case GARDEZO.Device.Identification.DeviceInfoType.AdapterVersion: targetDriveInfoId = Safe.Core.DriveInfoId.AdapterVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.DriveSafetyFirmwareVersion: targetDriveInfoId = Safe.Core.DriveInfoId.DriveSafetyFirmwareVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyFirmwareVersion: targetDriveInfoId = Safe.Core.DriveInfoId.DriveSafetyFirmwareVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.DataContainerVersion: targetDriveInfoId = Safe.Core.DriveInfoId.DataContainerVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyDataContainerVersion: targetDriveInfoId = Safe.Core.DriveInfoId.DataContainerVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.ApplicationVersion: targetDriveInfoId = Safe.Core.DriveInfoId.ApplicationVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.DriveAdapter2: targetDriveInfoId = Safe.Core.DriveInfoId.ApplicationVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.ApplicationType: targetDriveInfoId = Safe.Core.DriveInfoId.ApplicationType; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyModuleType: targetDriveInfoId = Safe.Core.DriveInfoId.SafetyModuleType; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetySerial: targetDriveInfoId = Safe.Core.DriveInfoId.SafetySerial; break;
                case GARDEZO.Device.Identification.DeviceInfoType.DrivePartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.DrivePartNumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.DriveSerial: targetDriveInfoId = Safe.Core.DriveInfoId.DriveSerial; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyVersion: targetDriveInfoId = Safe.Core.DriveInfoId.SafetyVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyBoardVersion: targetDriveInfoId = Safe.Core.DriveInfoId.SafetyVersion; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyPartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.SafetyPartnumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.SafetyBoardPartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.SafetyPartnumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE1Version: targetDriveInfoId = Safe.Core.DriveInfoId.VSE1Version; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE1BoardVersion: targetDriveInfoId = Safe.Core.DriveInfoId.VSE1Version; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE1Partnumber: targetDriveInfoId = Safe.Core.DriveInfoId.VSE1Partnumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE1BoardPartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.VSE1Partnumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE2Version: targetDriveInfoId = Safe.Core.DriveInfoId.VSE2Version; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE2BoardVersion: targetDriveInfoId = Safe.Core.DriveInfoId.VSE2Version; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE2Partnumber: targetDriveInfoId = Safe.Core.DriveInfoId.VSE2Partnumber; break;
                case GARDEZO.Device.Identification.DeviceInfoType.VSE2BoardPartnumber: targetDriveInfoId = Safe.Core.DriveInfoId.VSE2Partnumber; break;

                default: return false;
            }


            return true;
        }
        /// <summary>
        /// Serialises the whole list into memory with XmlSerializer and copies the bytes out. Any
        /// exception is logged and null is returned.
        /// </summary>
        private byte[] createTargetDeviceXmlBinary(List<GardezoDeviceInfo> sourceData)
        {
            byte[] xmlBuffer = null;

            try
            {
                MemoryStream stream = new MemoryStream();
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<GardezoDeviceInfo>));
                serializer.Serialize(stream, sourceData);
                xmlBuffer = new byte[stream.Length];
                // Serialize leaves the position at the end of the stream. Without rewinding, Read
                // would copy nothing and leave the buffer unfilled.
                stream.Position = 0;
                int numBytes = stream.Read(xmlBuffer, 0, (int)stream.Length);
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured while serializing DeviceInfo {0}", ex);
            }
            return xmlBuffer;
        }
        /// <summary>
        /// Returns one flag chosen by priority: FaultState, then AlarmState, then the device state.
        /// Stopped gives Ready. Started gives MotorState if the motor runs, otherwise
        /// DriveIsRunning. Any other device state, a failed read or an exception gives None. For
        /// example, a started drive with a fault and a running motor reports only FaultState.
        /// </summary>
        private DriveStatusFlags readDeviceStatus()
        {
            GARDEZO.Device.Control.IProcessData data = null;
            try
            {
                data = this.Drive.DeviceControl.GetStatus();
            }
            catch (Exception ex)
            {
                logger.LogDebugWrite("Exception occured when reading device status {0}", ex);

            }
            // data stays null when GetStatus threw, and that case ends in None below.
            if (data != null)
            {
                GARDEZO.Device.Control.FaultState driveFaultState = data.FaultState;
                if (driveFaultState == GARDEZO.Device.Control.FaultState.Occurred)
                {
                    return DriveStatusFlags.FaultState;
                }
                
                GARDEZO.Device.Control.AlarmState driveAlarmState = data.AlarmState;
                if (driveAlarmState == GARDEZO.Device.Control.AlarmState.Active)
                {
                    return DriveStatusFlags.AlarmState;
                }

                switch (data.DeviceState)
                {
                    case GARDEZO.Device.Control.DeviceState.Stopped:
                        return DriveStatusFlags.Ready;
                    case GARDEZO.Device.Control.DeviceState.Started:
                        if (data.MotorState == GARDEZO.Device.Control.MotorState.Started)
                        {
                            return DriveStatusFlags.MotorState;
                        }
                        return DriveStatusFlags.DriveIsRunning;
                }
                return DriveStatusFlags.None;
            }
            return DriveStatusFlags.None;
        }
        /// <summary>
        /// Four service errors get their own results; every other error becomes TransferFailed.
        /// </summary>
        private TransferResult getMappedTransferError(GARDEZO.Common.Return.ServiceError sourceErrror)
        {
            switch (sourceErrror)
            {
                case (GARDEZO.Common.Return.ServiceError.Safety_BoardNotInIdleState):
                    return TransferResult.WrongState;
                case (GARDEZO.Common.Return.ServiceError.Safety_InvalidPassword):
                    return TransferResult.UserLevelMismatch;
                case (GARDEZO.Common.Return.ServiceError.Safety_CommReject):
                    return TransferResult.FieldbusError;
                case (GARDEZO.Common.Return.ServiceError.Safety_Timeout):
                    return TransferResult.Timeout;
                default:
                    return TransferResult.TransferFailed;
            }
        }
    }
}
