/*
 * Simulates a drive device behind IDevice without any hardware. It returns made-up configurations,
 * telegrams, version frames, fault records and status flags, many of them randomized, and keeps a
 * small in-memory state machine for moving safety containers. A transfer starts with
 * TryExportContainer, which stores the given container as pending and clears
 * ContainerTransferProcessReady. A TryReadContainer call during that phase marks verification as
 * pending, and SealContainer or CancelSealing then ends the transfer and sets the ready flag
 * again. TryImportContainer skips that cycle and replaces the sealed container directly. Fault and
 * safe-mode methods and the StatusSnapshot getter all update the shared _statusFlags, and several
 * calls block the calling thread for fixed delays.
 */
#region Usings Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Safe.Core;
using Safe.Core.Container;
using Utils.Core;
using Safe.Adapter.Device.Dummy;
using System.IO;
using System.Xml.Serialization;

#endregion Usings Directives

namespace App.Configuration
{
    using App.SafetyConfig;
    using NativeBridge;
    using FaultParameter = App.SafetyConfig.NamedValue;
    using OperatingTimeInfo = App.SafetyConfig.OperatingTimeValue;
    using DeviceConfiguration = App.SafetyConfig.ProjectConfig;
    using GeneralFieldData = App.SafetyConfig.SpeedReading;
    using FieldBusStatus = App.SafetyConfig.AccessFlags;
    using IConfigurationTarget = App.SafetyConfig.SafetyConfiguration;
    using SafetyFunction = App.SafetyConfig.SafetyFunctionInfo;
    using SafetyFunctionType = Safe.Core.SafetyFunctionId;
    using SafetyLevel = Safe.Core.SafetyFunctionStatus;
    using SafetyFunctionOption = Safe.Core.Monitoring.ExtraSafetyFunctionStatusInfo;
    using IoParameter = App.SafetyConfig.PortStatus;
    using IoPinId = App.SafetyConfig.PortKind;
    using IoDirection = App.SafetyConfig.ChannelState;
    using Telegram = App.SafetyConfig.LogEntry;
    using FirmwareVersion = App.SafetyConfig.ErrorInfo;
    using TransferState = Safe.Core.Container.Manager.ContainerError;

    /// <summary>
    /// The class holds all state in instance fields and has no locking, so concurrent callers can
    /// interleave the transfer steps and flag updates.
    /// </summary>
    public class ContainerTransferService : IDevice
    {
        private readonly string                   _driveSerialNumber;           //drive serial number
        private readonly DeviceInfoSet   _driveIdentityProvider;       //IDriveDevice Variable (Dummy, WMIC..)
        private readonly VseVersionComparison     _versionComparison;
        private readonly ILogger         _trace;                       //Trace Variable
        /// <summary>
        /// Container that TryReadContainer reports outside a transfer. It is null until the first
        /// such read creates a default one, or until SealContainer or TryImportContainer assigns
        /// one.
        /// </summary>
        private DefaultSafetyConfig               _sealedConfig;
        /// <summary>
        /// Container received by TryExportContainer and altered by ModifyPendingConfig.
        /// SealContainer promotes it to sealed and CancelSealing discards it.
        /// </summary>
        private DefaultSafetyConfig               _pendingConfig;
        /// <summary>
        /// Set only by TryReadContainer while a transfer is running. SealContainer and
        /// CancelSealing return false unless it is set, so a read must come between export and seal
        /// or cancel.
        /// </summary>
        private bool                              _verificationPending;
        /// <summary>
        /// List shared with callers of GetFaultRecords, since that method hands out this same
        /// reference rather than a new list.
        /// </summary>
        private IList<FaultRecord>                _faultRecords;
        /// <summary>
        /// Counts GetFaultRecords calls that found the list empty. It drives the automatic refill
        /// and is reset to zero after each refill.
        /// </summary>
        private int                               _faultReadCount;
        /// <summary>
        /// Counts StatusSnapshot reads. Its value modulo 3 decides the Heartbeat flag.
        /// </summary>
        private int                               _statusReadCount;
        private double                            _speed;
        private StatusFlags                       _statusFlags;

        private string                            _port;                        //Port
        private DataLinkKind                      _datalink;                    //datalink
        /// <summary>
        /// True means no transfer is running. TryExportContainer clears it, and SealContainer and
        /// CancelSealing set it again.
        /// </summary>
        private bool                              _containerTransferProcessReady;
        private Container2                        _container;                   //container

        /// <summary>
        /// Both keys start with fixed defaults and live only in memory, so a new instance always
        /// starts from them again. The change methods are the only way to replace them.
        /// </summary>
        private string                            _adminKey                  = "Admin";
        private string                            _serviceKey                = "Service";

        /// <summary>
        /// One generator is shared by every randomized member, so the value each member gets
        /// depends on the order of earlier calls.
        /// </summary>
        private readonly Random                   _random;

        /// <summary>
        /// The versionComparison argument fixes, for the life of the instance, which second byte
        /// NextFrame reports.
        /// </summary>
        internal ContainerTransferService(
            string                    driveSerialNumber,
            string                    port,
            DataLinkKind              datalink,
            DeviceInfoSet    driveIdentityProvider,
            ILogger          trace,
            VseVersionComparison      versionComparison = VseVersionComparison.Unspecified)
        {
            _random                 = new Random();
            _driveSerialNumber      = driveSerialNumber;
            _driveIdentityProvider  = driveIdentityProvider;
            _versionComparison      = versionComparison;
            _trace                  = trace;
            Port                    = port;
            Datalink                = datalink;
            // The instance starts idle, with no transfer running, so the first TryReadContainer
            // takes the sealed-container path.
            ContainerTransferProcessReady = true;
            // Fills the fault list at once, so a new instance reports two records and the
            // FaultsPresent flag from the start.
            ReloadFaultRecords(out _faultRecords);
        }

        #region IDevice Member

        #region Properties
        /// <summary>
        /// Device serial port
        /// </summary>
        public string Port
        {
            get { return _port; }
            private set { _port = value; }
        }
        /// <summary>
        /// Data link used by the device to read and write data
        /// </summary>
        public DataLinkKind Datalink
        {
            get { return _datalink; }
            private set { _datalink = value; }
        }
        #endregion Properties

        #region Methods

        #region Get Functions

        /// <summary>
        /// The serial number for the drive in this container. This drive can be empty in case of container verification.
        /// </summary>
        public string DeviceName
        {
            get { return _driveSerialNumber; }
        }

        /// <summary>
        /// Each read builds a new version object. The first byte is random and the second depends
        /// only on _versionComparison, so two reads seldom compare equal.
        /// </summary>
        public VseVersionBase NextFrame
        {
            get
            {
                // Higher maps to 7, Lower to 5, and any other setting, including Unspecified, to
                // 6.
                switch (_versionComparison)
                {
                    case VseVersionComparison.Higher:
                        // Random.Next excludes the upper bound, so the first byte ranges from 0 to
                        // 254 and never reaches 255.
                        return new VseSoftwareVersion(Convert.ToByte(_random.Next(0, 255)), Convert.ToByte(7));
                    case VseVersionComparison.Lower:
                        return new VseSoftwareVersion(Convert.ToByte(_random.Next(0, 255)), Convert.ToByte(5));
                    default:
                        return new VseSoftwareVersion(Convert.ToByte(_random.Next(0, 255)), Convert.ToByte(6));
                }
            }
        }

        public bool ContainerTransferProcessReady
        {
            get { return _containerTransferProcessReady; }
            private set { _containerTransferProcessReady = value; }
        }

        public bool IsOnline
        {
            get { return true; }
        }

        /// <summary>
        /// Next(0, 7) yields 0 to 6, and the value is cast to StatusFlags directly, so any
        /// combination of the three lowest bits can appear.
        /// </summary>
        public StatusFlags RandomFlags
        {
            get { return (StatusFlags) _random.Next(0, 7); }
        }


        /// <summary>
        /// Change the User password
        /// </summary>
        /// <param name="oldKey">Current admin password</param>
        /// <param name="newKey">New admin password</param>
        /// <returns>true:success false:failure</returns>
        public bool ChangeAdminKey(string oldKey, string newKey)
        {
            // Plain ordinal string comparison. On failure the stored key stays unchanged, and
            // nothing is counted or delayed.
            if (oldKey == _adminKey)
            {
                _adminKey = newKey;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Change the Service password
        /// </summary>
        /// <param name="oldKey">Current admin password</param>
        /// <param name="newKey">New service password</param>
        /// <returns>true:success false:failure</returns>
        public bool ChangeServiceKey(string oldKey, string newKey)
        {
            // The service key can be replaced only by someone who presents the current admin key,
            // not the current service key.
            if (oldKey == _adminKey)
            {
                _serviceKey = newKey;
                return true;
            }
            return false;
        }


        #endregion Get Functions

        #region Datalink Functions

        /// <summary>
        /// Builds a dummy device configuration
        /// </summary>
        /// <returns>Device configuration</returns>
        public DeviceConfiguration BuildConfiguration()
        {
            // Every call builds a new configuration. The safety-function and IO lists are fixed,
            // and only the two speed fields vary between calls.
            DeviceConfiguration configuration = new DeviceConfiguration();
            #region Safety Function
            ((IConfigurationTarget)configuration).SafetyFunctions = new List<SafetyFunction>()
                {
                    new SafetyFunction((SafetyFunctionType)10, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)5, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)11, 
                        (SafetyLevel)1),
                    new SafetyFunction((SafetyFunctionType)6, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)8, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 4, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 3, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 1, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 2, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 7, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType) 0, 
                        (SafetyLevel)0),
                    new SafetyFunction((SafetyFunctionType) 9, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)12, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)13, 
                        (SafetyLevel)2),
                    new SafetyFunction((SafetyFunctionType)14, 
                        (SafetyLevel)2)
                };
            #endregion Safety Function

            #region General Fields
            // Random_Value is an int, so the division by 1000000 is integer division and truncates
            // toward zero. For example, int.MinValue gives -2147, and the largest possible draw of
            // 2147483646 gives 2147. Both speeds therefore land in the whole-number range -2147 to
            // 2147 before being stored.
            configuration.GeneralFields = new GeneralFieldData()
                {
                    EncoderSpeed                = Random_Value() / 1000000,
                    EstimatedSpeed              = Random_Value() / 1000000,
                    FieldBusStatus              = (FieldBusStatus)0,
                };
            #endregion General Fields

            #region IO Signal

            ((IConfigurationTarget)configuration).IoParameters = new List<IoParameter>()
                {
                    new IoParameter((IoPinId)0, 
                        (IoDirection)0),
                    new IoParameter((IoPinId)1, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)2, 
                        (IoDirection)0),
                    new IoParameter((IoPinId)3, 
                        (IoDirection)0),
                    new IoParameter((IoPinId)4, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)5, 
                        (IoDirection)0),
                    new IoParameter((IoPinId)6, 
                        (IoDirection)0)
                };
            #endregion IO Signal

            return configuration;
        }
        /// <summary>
        /// Builds a list of dummy telegrams
        /// </summary>
        /// <param name="telegrams">Returned telegrams</param>
        /// <returns>true:success false:failure</returns>
        public bool BuildTelegrams(out IList<Telegram> telegrams)
        {
            // The first telegram is stamped at this one second. The loop below then restarts the
            // time base at 100 seconds.
            int                   seconds         = 1;
            List<SafetyFunction>  safetyFunctions = new List<SafetyFunction>();
            // All telegrams share this single IO list and the one-entry safety-function list
            // instead of getting their own.
            List<IoParameter>     ioParameters    = new List<IoParameter>()
                {
                    new IoParameter((IoPinId)0, 
                        (IoDirection)0),
                    new IoParameter((IoPinId)1, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)2, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)3, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)4, 
                        (IoDirection)1),
                    new IoParameter((IoPinId)5, 
                        (IoDirection)1)
                };
            // The out list is created here, so callers always receive a non-null list, and the
            // method always returns true.
            telegrams = new List<Telegram>();
            safetyFunctions.Add(new SafetyFunction((SafetyFunctionType)15,
                                                   (SafetyLevel)5,
                                                   (SafetyFunctionOption)7));
            Telegram telegram = new Telegram(
                TimeSpan.FromSeconds(seconds),
                safetyFunctions,
                ioParameters,
                new FirmwareVersion(1, 2, 4, 1),
                1, 1);

            seconds = 100;

            // Post-increment stamps the telegrams 100 to 353 seconds, one second apart, and leaves
            // seconds at 354 for the final telegram.
            for (int i = 0; i < 254; i++)
            {
                telegram = new Telegram(
                    TimeSpan.FromSeconds(seconds++),
                    safetyFunctions,
                    ioParameters,
                    new FirmwareVersion(1, 2, 4, 1),
                    1, 1);
                telegrams.Add(telegram);
            }

            // The last telegram reuses the same lists but carries different version numbers. The
            // returned list holds 255 entries, 254 from the loop plus this one.
            telegram = new Telegram(
                TimeSpan.FromSeconds(seconds),
                safetyFunctions,
                ioParameters,
                new FirmwareVersion(2, 4, 3, 5),
                1, 1);


            telegrams.Add(telegram);

            return true;
        }

        #endregion Datalink Functions

        #region Container Functions

        /// <summary>
        /// Reference to the Container class. Could be initialized after transfer process is initiated
        /// </summary>
        public Container2 Container
        {
            get { return _container; }
            private set { _container = value; }
        }
        /// <summary>
        /// Reads the container. While a container transfer is in progress the verification container is read,
        /// otherwise the sealed container.
        /// </summary>
        /// <param name="state">Transfer state</param>
        /// <returns>true:success false:failure</returns>
        public bool TryReadContainer(out TransferState state)
        {
            // The state output is always None, and the method returns true on both paths.
            state = TransferState.None;
            // While a transfer is running, reading only marks verification as pending. That flag
            // is what SealContainer and CancelSealing check.
            if (!ContainerTransferProcessReady)
            {
                _trace.Info("Reading Verification Container!");
                _verificationPending = true;
            }
            else
            {
                _trace.Info("Rading Sealed Container!");
                // The sealed container is created lazily on the first idle read. Later idle reads
                // return immediately and keep the same object and device information.
                if (_sealedConfig == null)
                {
                    _sealedConfig = new DefaultSafetyConfig();
                    Container = _sealedConfig;
                    // The first read also generates the drive identity data and writes it into the
                    // shared DeviceInfoSet passed to the constructor.
                    CreateDeviceInfos();
                    // This two-second delay applies only to the first idle read.
                    Thread.Sleep(2000);
                    
                }
            }
            return true;
        }

        /// <summary>
        /// Seal container. The verified container becomes the sealed container and the container transfer process ends.
        /// </summary>
        /// <param name="state">Transfer state</param>
        /// <returns>true:success false:failure</returns>
        public bool SealContainer(out TransferState state)
        {
            state = TransferState.None;

            // Sealing needs an export followed by a read. Without the read it returns false and
            // leaves the pending container and the transfer state as they were.
            if (_verificationPending)
            {
                _sealedConfig = _pendingConfig;
                Container = _sealedConfig;
                // The flag is set on the pending object itself, so the same instance that the
                // exporting caller passed in is now marked as sealed.
                _sealedConfig.MetaDataSealed = true;
                _verificationPending = false;
                ContainerTransferProcessReady = true;
                _trace.Info("Sealing Container!");
                _trace.Info("Container transfer process Ended!");
                // Blocks the calling thread for ten seconds after the state is already updated.
                Thread.Sleep(10000);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cancel container sealig process.
        /// </summary>
        /// <returns>true:success false:failure</returns>
        public bool CancelSealing()
        {
            // Like sealing, cancelling works only after the verification read, so an export that
            // was never read cannot be cancelled here.
            if (_verificationPending)
            {
                _pendingConfig = null;
                // Reverts the exposed container to the last sealed one. That can be null if no
                // idle read, seal or import has happened yet.
                Container = _sealedConfig;
                _verificationPending = false;
                ContainerTransferProcessReady = true;
                _trace.Info("Cancelling Container sealing!");
                _trace.Info("Container transfer process Ended!");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Write a sealed container to the device
        /// </summary>
        /// <param name="container">Sealed container</param>
        /// <param name="key">Password [User(Admin) or Service]</param>
        /// <param name="state">Transfer state</param>
        /// <param name="errorCode">Error code</param>
        /// <returns>true:success false:failure</returns>
        public bool TryImportContainer(Container2 container,
            string key,
            out TransferState state,
            out uint errorCode,
            bool validate = true,
            bool overwrite = false)
        {
            errorCode = 0;
            state = TransferState.None;
            // Unsealed containers are rejected with false, without logging and without checking
            // the key.
            if (container.MetaDataSealed)
            {
                // Either key is accepted for import, while export below accepts only the admin
                // key.
                if(key == _adminKey ||
                    key == _serviceKey)
                {
                    Thread.Sleep(5000);
                    _trace.Info("Writing Sealed container!");
                    // The cast throws InvalidCastException if the container is not a
                    // DefaultSafetyConfig. The validate and overwrite arguments do not change the
                    // result.
                    _sealedConfig = (DefaultSafetyConfig) container;
                    Container = _sealedConfig;
                    return true;
                }
                _trace.Error("Wrong password!");
                return false;
            
            }
            return false;
        }

        /// <summary>
        /// Start the container transfer process with the given container
        /// </summary>
        /// <param name="container">Container to be verified</param>
        /// <param name="key">Password [User(Admin)]</param>
        /// <param name="state">Transfer state</param>
        /// <param name="errorCode">Error code</param>
        /// <returns>true:success false:failure</returns>
        public bool TryExportContainer(Container2 container,
                                       string key,
                                       out TransferState state,
                                       out uint errorCode)
        {
            errorCode = 0;
            state = TransferState.None;
            // A wrong key returns false without logging and leaves any running transfer untouched.
            if (key == _adminKey)
            {
                _trace.Info("Container transfer process Started!");
                _pendingConfig = (DefaultSafetyConfig) container;
                // The pending container is altered before it is exposed, so a later read in the
                // transfer shows different metadata and safety functions than were exported.
                ModifyPendingConfig();
                Container = _pendingConfig;
                Thread.Sleep(2000);
                // The ready flag is cleared only after the two-second delay. Until then a
                // concurrent TryReadContainer would still take the sealed path.
                ContainerTransferProcessReady = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read the fault history from the container
        /// </summary>
        /// <param name="faultRecords">List of past faults read from drive</param>
        /// <returns>true:success false:failure</returns>
        public bool GetFaultRecords(out IList<FaultRecord> faultRecords)
        {
            // Records refill by themselves only after the list has been found empty on three
            // calls. For example, after ClearFaultRecords the first two calls return an empty
            // list, and on the third the counter reaches 3, which is above 2, so the two records
            // are reloaded.
            if(_faultRecords.Count == 0)
            {
                _faultReadCount++;

                // Non-empty reads never touch the counter, so only consecutive empty reads lead
                // toward a refill.
                if(_faultReadCount > 2)
                {
                    ReloadFaultRecords(out _faultRecords);
                    _faultReadCount = 0;
                }
                
            }
            
            faultRecords = _faultRecords;
            return true;
        }
        
        /// <summary>
        /// Always builds a new list of the same two records, both stamped with the current time,
        /// and assigns it through the out parameter. Callers holding the old list do not see the
        /// new one.
        /// </summary>
        internal void ReloadFaultRecords(out IList<FaultRecord> faultRecords)
        {
            faultRecords = new List<FaultRecord>();
            FaultRecord record = new FaultRecord
            {
                CodeValue = "13",
                FaultValue = "Undertemp",
                TypeValue = "Fault (F)",
                Date = DateTime.Now,
                OperatingTime = new OperatingTimeInfo("jee", new TimeSpan(1, 1, 1, 1), 10),
                TranslationNeeded = true
                   
            };
            record.Parameters.Add(new FaultParameter("FreqOut", "0.00", "Hz"));
            record.Parameters.Add(new FaultParameter("MotorCurrent", "449", "A"));
            record.Parameters.Add(new FaultParameter("MotorVoltage", "0.0", "V"));
            record.Parameters.Add(new FaultParameter("DCVoltage", "698", "V"));
            record.Parameters.Add(new FaultParameter("UnitTemperature", "-33"));
            faultRecords.Add(record);

            record = new FaultRecord
            { 
                CodeValue = "20", 
                FaultValue = "SafetySystem", 
                TypeValue = "Fault (F)", 
                Date = DateTime.Now, 
                OperatingTime = new OperatingTimeInfo("jee", new TimeSpan(1, 1, 1, 1), 10)
            };
            faultRecords.Add(record);
            
            // The refill sets FaultsPresent and clears NoFaults, so the status flags agree with a
            // non-empty list.
            _statusFlags |= StatusFlags.FaultsPresent;
            _statusFlags &= ~StatusFlags.NoFaults;
        }
        /// <summary>
        /// Clears historical fault storage location of container.
        /// </summary>
        public void ClearFaultRecords()
        {
            // Empties the shared list in place, so lists already handed out by GetFaultRecords
            // become empty too. The flags switch to NoFaults.
            _faultRecords.Clear();
            _statusFlags &= ~StatusFlags.FaultsPresent;
            _statusFlags |= StatusFlags.NoFaults;
        }
        #endregion Container Functions

        #region Field Bus Functions

        public SafetyStatus StatusSnapshot
        {
            // Reading this property changes state: each read advances the counter and rewrites the
            // Heartbeat bit before the snapshot is taken.
            get { _statusReadCount++;
            // Heartbeat is on for every third read. Reads 1 and 2 clear it, read 3 sets it, reads
            // 4 and 5 clear it, and so on.
            if (_statusReadCount % 3 == 0) _statusFlags |= StatusFlags.Heartbeat;
                else _statusFlags &= ~StatusFlags.Heartbeat;
            return new SafetyStatus { Speed = _speed, Status = _statusFlags };
            }
        }

        public double Speed
        {
            set { _speed = value; }
        }

        /// <summary>
        /// The parameter is ignored, and every call sets the SafeMode bit.
        /// </summary>
        public void EnableSafeMode(bool active = true)
        {
            _statusFlags |= StatusFlags.SafeMode;
        }

        /// <summary>
        /// The parameter is ignored, and every call clears the SafeMode bit.
        /// </summary>
        public void DisableSafeMode(bool active = false)
        {
            _statusFlags &= ~StatusFlags.SafeMode;
        }

        #endregion Field Bus Functions

        #endregion Methods

        #region Private Methods
        /// <summary>
        /// Runs only from TryExportContainer, after _pendingConfig has been assigned, because it
        /// dereferences that field without a null check.
        /// </summary>
        private void ModifyPendingConfig()
        {
            // Applies += 1 to each of the three metadata name fields, so the verified container
            // differs from the exported one in these fields.
            _pendingConfig.MetaDataCompanyName += 1;
            _pendingConfig.MetaDataOperatorName += 1;
            _pendingConfig.MetaDataProjectName += 1;

            // Works on a new list built from the current sequence and assigns it back, instead of
            // editing the sequence the property returned.
            List<ActiveSafetyFunctions> safetyFunctions = new List<ActiveSafetyFunctions>(_pendingConfig.SafetyFunctionsInUse);
            // List.Remove drops only the first entry equal to value 0. If none exists, the list
            // stays the same and the result is false.
            bool removed = safetyFunctions.Remove((ActiveSafetyFunctions)0);
            _pendingConfig.SafetyFunctionsInUse = safetyFunctions;
        }
        #endregion

        private void CreateDeviceInfos()
        {
            List<DummyDeviceInfo> list = new List<DummyDeviceInfo>();
            list.Add(new DummyDeviceInfo(DeviceInfoKey.DriveType, "Dummy"));
            list.Add(new DummyDeviceInfo(DeviceInfoKey.DriveSerialNumber, "123456789"));

            // The bound is exclusive, so r ranges from 3 to 19, and the loop adds r - 3 entries,
            // between 0 and 16. For example, r = 5 adds entries for keys 3 and 4.
            int r = _random.Next(3, 20);
            // Keys are taken by casting the loop index to DeviceInfoKey, starting at 3, after the
            // two fixed entries added above.
            for (int i = 3; i < r; i++)
            {
                list.Add(new DummyDeviceInfo((DeviceInfoKey)i, GetRandomValue().ToString()));
            }

            // If serialization fails, the helper returns null, and DeviceInfos is set to null.
            _driveIdentityProvider.DeviceInfos = SerializeDeviceInfos(list);

            // Gives every DriveInfoId a value. Three IDs get fixed values and the rest get random
            // text, with the protocol ID carrying the drive serial number passed to the
            // constructor.
            _driveIdentityProvider.DeviceInfosAsDictionary = new Dictionary<DriveInfoId, string>();
            var values = Enum.GetValues(typeof(DriveInfoId));
            foreach (DriveInfoId driveInfoId in values)
            {
                string value = GetRandomValue().ToString();
                // A random value is drawn for every ID before the switch, so the fixed cases still
                // consume a draw from the shared generator.
                switch (driveInfoId)
                {
                    case DriveInfoId.Model:
                        value = "Dummy";
                        break;

                    case DriveInfoId.SerialNumber:
                        value = "123456789";
                        break;

                    case DriveInfoId.SafetyProtocolId:
                        value = _driveSerialNumber;
                        break;
                    }

                _driveIdentityProvider.DeviceInfosAsDictionary.Add(driveInfoId, value);
            }

        }
        /// <summary>
        /// Serializes the list to XML in memory and returns the raw bytes, or null after logging if
        /// any step throws.
        /// </summary>
        private byte[] SerializeDeviceInfos(List<DummyDeviceInfo> deviceInfos)
        {
            byte[] arrLen = null;

            try
            {
                MemoryStream memStream = new MemoryStream();

                XmlSerializer xmlSer = new XmlSerializer(typeof(List<DummyDeviceInfo>));

                xmlSer.Serialize(memStream, deviceInfos);

                arrLen = new byte[memStream.Length];
                memStream.Position = 0;
                // The stream is rewound first because serialization leaves its position at the
                // end, and reading from there would copy nothing.
                int len = memStream.Read(arrLen, 0, (int)memStream.Length);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller only sees the null result.
                _trace.Error("Exception occured while serializing DeviceInfo {0}", ex);
            }

            return arrLen;
        }
        
        /// <summary>
        /// Returned as dynamic because the three branches give a string, an int or a double.
        /// Callers only convert the result with ToString.
        /// </summary>
        private dynamic GetRandomValue()
        {
            // Next(0, 3) yields 0, 1 or 2. A value of 1 gives a name, 2 gives an int, and 0 falls
            // to the default, which gives a double in the range [0, 1).
            switch (_random.Next(0, 3))
            {
                case 1: return RandomName();
                case 2: return Random_Value();
                default: return Random_double();
            }
        }

        private double Random_double()
        {
            return _random.NextDouble();
        }

        /// <summary>
        /// The upper bound is exclusive, so int.MaxValue itself is never returned, while negative
        /// values are as likely as positive ones.
        /// </summary>
        private int Random_Value()
        {
            return _random.Next(int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Builds an eight-character string from the 62 letters and digits below, drawing each
        /// character independently.
        /// </summary>
        private string RandomName()
        {
            const string c = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var charNameLen = new char[8];

            for (int i = 0; i < charNameLen.Length; i++)
            {
                // Next(c.Length) returns 0 to 61, so every index stays inside the alphabet string.
                charNameLen[i] = c[_random.Next(c.Length)];
            }

            return new string(charNameLen);
        }

        #endregion IDevice Member
    }
}
