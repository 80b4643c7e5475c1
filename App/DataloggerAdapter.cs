/*
 * Adapts a datalogger protocol object to the datalogger service base. Each public command opens a
 * connection on demand, sends one control command or file request over the returned handle, and
 * logs the return byte. All methods share the connection state (_IsConnected and
 * _OpenConnectionHandle): OpenConnectionSafe sets it and CloseConnectionSafe clears it. A timer
 * callback adds 100 to two counters on each call, closes the connection once the keep-alive
 * counter passes the maximum, and, while KeepAlive is on, polls the status every
 * StatusPollInterval and forwards it through OnDataloggerStatus. Settings and log data travel as
 * device files whose paths are first requested from the device.
 */
using System;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.FileSystem;
using System.IO;
using GARDEZO.Core.Datalogger.Settings;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Status;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Datalogger.LoggedData;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Platform.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;
using GARDEZO.Core.Datalogger.Metadata;


namespace App
{
    public class DataloggerAdapter : DataloggerServiceBase
    {
        #region Constructor
        /// <summary>
        /// MaxPollInterval becomes the keep-alive timeout and is also the upper bound for
        /// StatusPollInterval. The defaults of 1000 and 10000 pass that check.
        /// </summary>
        public DataloggerAdapter(IDataloggerObject dataloggerObject, IFileSystemService filesystem, DataloggerType dataloggerType, ITimer timer, ITriggerFactory triggerFactory, IReferenceFactory referenceFactory, ICachedVariableValueService variableCache, ILogger logger, IArchiveFactory archiveFactory, short StatusPollInterval = 1000, short MaxPollInterval = 10000, bool bigEndian = false) : base(timer, logger)
        {
            _DataloggerProtocolObject = dataloggerObject;
            _FileSystemService = filesystem;
            _DataloggerType = dataloggerType;
            _TriggerFactory = triggerFactory;
            _ReferenceFactory = referenceFactory;
            _VariableCache = variableCache;
            _ArchiveFactory = archiveFactory;

            // V100Primary gets number 1 and every other type gets 2. The number is passed to
            // OpenConnection and appears in every log message.
            _DataloggerNumber = (byte)((dataloggerType == DataloggerType.V100Primary) ? 1 : 2);

            this.bigEndian = bigEndian;

            // Must be set before StatusPollInterval below, because the setter validates against
            // it. Otherwise the bound would still be 0 and any interval would throw.
            _MaxKeepAliveTimeout = MaxPollInterval;

            this.StatusPollInterval = StatusPollInterval;
        }
        #endregion

        #region Members
        private readonly IDataloggerObject _DataloggerProtocolObject;
        private readonly IFileSystemService _FileSystemService;
        private readonly DataloggerType _DataloggerType;
        private readonly ITriggerFactory _TriggerFactory;
        private readonly IReferenceFactory _ReferenceFactory;
        private readonly ICachedVariableValueService _VariableCache;
        private readonly IArchiveFactory _ArchiveFactory;
        /// <summary>
        /// Handle written by OpenConnection and passed to every later command. It is only
        /// meaningful while _IsConnected is true, and closing does not reset it.
        /// </summary>
        private byte _OpenConnectionHandle = 0x00;
        private bool _IsConnected = false;
        private readonly byte _DataloggerNumber;
        protected readonly bool bigEndian;

        /// <summary>
        /// Filled by ReadVersion on every connection attempt.
        /// </summary>
        protected byte majorVersion = 0x00;
        protected byte minorVersion = 0x00;

        /// <summary>
        /// Millisecond counters advanced by 100 on each timer call. _KeepAliveTime is reset on
        /// every open attempt. _PollSinceLastCheck is reset on each poll and whenever the interval
        /// changes.
        /// </summary>
        private short _StatusPollInterval = 0;
        private short _KeepAliveTime = 0;
        private short _PollSinceLastCheck = 0;
        private readonly short _MaxKeepAliveTimeout = 0;

        /// <summary>
        /// Serialises opening. GetCurrentSignalvalues holds it across the whole poll and then calls
        /// OpenConnectionSafe, which works because C# locks are reentrant on the same thread.
        /// </summary>
        private readonly object _LockConnect = new object();

        /// <summary>
        /// Stops a timer call from running while an earlier one is still inside the body.
        /// </summary>
        private bool _ReEntranceGuard = false;
        #endregion

        #region public members
        /// <summary>
        /// Status poll interval in ms.
        /// </summary>
        public override short StatusPollInterval
        {
            get
            {
                return _StatusPollInterval;
            }
            set
            {
                // The accepted range is 100 to _MaxKeepAliveTimeout inclusive. With the default
                // maximum of 10000, 50 and 10001 throw, while 100 and 10000 are accepted.
                if (value < 100 || value > _MaxKeepAliveTimeout)
                {
                    throw new InvalidOperationException(string.Format(Resource.InvalidStatusPollIntervalval, value, 100, _MaxKeepAliveTimeout));
                }

                // Restarting the count makes the next poll come one full new interval after the
                // change.
                _PollSinceLastCheck = 0;
                _StatusPollInterval = value;
            }
        }
        #endregion

        #region Methodes of the base class

        protected override void OnTimerElapsed(object threadContextObj)
        {
            // Each call counts as 100 ms, whatever the real timer period is. Both counters advance
            // even when the reentrance guard then skips the body.
            _KeepAliveTime += 100;
            _PollSinceLastCheck += 100;

            if (_ReEntranceGuard == true)
                return;

            _ReEntranceGuard = true;
            try
            {
                // Check if the communication to the datalogger was lost. In this case close the connection.
                if (_KeepAliveTime > _MaxKeepAliveTimeout && _IsConnected == true)
                {
                    // Close connection to datalogger
                    CloseConnectionSafe();
                    // No poll runs in the same call. A later command or poll reopens the
                    // connection, which also resets _KeepAliveTime.
                    return;
                }

                // Do nothing when disabled
                if (KeepAlive == false)
                {
                    return;
                }

                // Check if the time for the next status poll has been reached
                if (_PollSinceLastCheck < StatusPollInterval)
                {
                    return;
                }

                try
                {
                    // KeepAlive is off while the poll runs. If the poll throws, it is turned back
                    // on after the error is logged, so polling resumes at the next interval.
                    KeepAlive = false;
                    // The counter is cleared before polling, so a poll that fails still waits a
                    // full interval before the next try.
                    _PollSinceLastCheck = 0;

                    // Poll the current recorder status

                    IDataloggerSignalValues statusAndValues;

                    // GetCurrentSignalvalues opens the connection if needed and resets
                    // _KeepAliveTime. Regular polling therefore keeps the idle check from closing
                    // the connection.
                    if(GetCurrentSignalvalues(out statusAndValues) == true)
                        NotifySignalValues(statusAndValues);

                    KeepAlive = true;
                }
                catch (Exception ex)
                {
                    logger.ErrorWithFormat(Resource.DataloggerV1Datalogger11serialnumberconnectionwithhandleisalive, _DataloggerNumber, _OpenConnectionHandle, ex.ToString());
                    KeepAlive = true;
                }
            }
            finally
            {
                // Clears the guard on every path, including the early returns and a failed close.
                _ReEntranceGuard = false;
            }
        }

        public override bool IsConnected { get { return _IsConnected; } }

        #endregion

        #region Helper methods

        protected void NotifySignalValues(IDataloggerSignalValues newStatus)
        {
            OnDataloggerStatus(newStatus, _DataloggerType);
        }

        /// <summary>
        /// Return byte 0x00 is logged as info. 0x02 and 0x18 get their own error messages, and any
        /// other value gets a generic invalid message. It is called after both successful and
        /// failed opens.
        /// </summary>
        protected void LogOpenResult(byte returnValue)
        {
            #region InternalCodeCoverage
            switch (returnValue)
            {
                case 0x00:
                    logger.InfoWithFormat(EncodedStrings.GetMessage(67288), _DataloggerNumber, returnValue);
                    break;
                case 0x02:
                    logger.ErrorWithFormat(Resource.DataloggerV1Datalogger11serialnumberopenconnectionwithreturnvaluefaileddue, _DataloggerNumber, returnValue);
                    break;
                case 0x18:
                    logger.ErrorWithFormat(Resource.DataloggerV1Datalogger11serialnumberopenconnectionwithreturnvalueuncontrolleddatalogger, _DataloggerNumber, returnValue);
                    break;
                default: // invalid
                    logger.ErrorWithFormat(Resource.DataloggerV1Datalogger11serialnumberconnectionwithreturnvalueinvalid, _DataloggerNumber, returnValue);
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Same scheme for command results, with the handle included: 0x00 is info, 0x02 and 0x03
        /// have specific errors, and any other value is invalid. It is used after every command and
        /// after closing.
        /// </summary>
        protected void LogCommandResult(byte returnValue)
        {
            switch (returnValue)
            {
                case 0x00:
                    logger.InfoWithFormat(Resource.V300Datalogger11serialnumberconnectionwithhandleisdisconnectedreturnvalue, _DataloggerNumber, _OpenConnectionHandle, returnValue);
                    break;
                case 0x02:
                    logger.ErrorWithFormat(Resource.V300Datalogger11serialnumberconnectionwithhandleisclosedwith, _DataloggerNumber, _OpenConnectionHandle, returnValue);
                    break;
                case 0x03:
                    logger.ErrorWithFormat(Resource.V300Datalogger11serialnumberconnectionwithhandleistimeout, _DataloggerNumber, _OpenConnectionHandle, returnValue);
                    break;
                default: // invalid
                    logger.ErrorWithFormat(Resource.V300Datalogger11serialnumberconnectionwithhandleisclosedwithinvalid, _DataloggerNumber, _OpenConnectionHandle, returnValue);
                    break;
            }
        }

        /// <summary>
        /// The version fields are written and logged even when GetVersion returns false.
        /// OpenConnectionSafe ignores this result.
        /// </summary>
        protected bool ReadVersion()
        {
            bool ret = _DataloggerProtocolObject.GetVersion(out majorVersion, out minorVersion);
            logger.InfoWithFormat(Resource.V300datalogger11serialnumberprotocolversionmajorminor, _DataloggerNumber, majorVersion, minorVersion);
            return ret;
        }

        private bool OpenConnectionSafe(out byte returnValue)
        {
            lock (_LockConnect)
            {
                returnValue = 0x00;
                // Reset on every call, even when already connected, so every command counts as
                // activity and postpones the timer's idle close.
                _KeepAliveTime = 0;

                if (_IsConnected == false)
                {
                    ReadVersion();

                    // On failure _IsConnected stays false, so the next command tries to open
                    // again.
                    if (false == _DataloggerProtocolObject.OpenConnection(_DataloggerNumber, out returnValue, out _OpenConnectionHandle))
                    {
                        LogOpenResult(returnValue);
                        return false;
                    }

                    LogOpenResult(returnValue);
                    _IsConnected = true;
                }

                // When already connected, this returns true without contacting the device, and
                // returnValue stays 0x00.
                return true;
            }
        }

        /// <summary>
        /// Swallows and logs any exception, so the timer callback and Dispose can close without
        /// throwing.
        /// </summary>
        private void CloseConnectionSafe()
        {
            try
            {
                byte error;
                CloseConnectionSafe(out error);
            }
            catch (Exception ex)
            {
                logger.Error(Resource.V300DataloggerClosedByException, ex);
            }
        }

        private bool CloseConnectionSafe(out byte returnValue)
        {
            returnValue = 0x00;

            // Closing an unconnected adapter succeeds without contacting the device.
            if (_IsConnected == false)
            {
                return true;
            }

            if (false == _DataloggerProtocolObject.CloseConnection(out returnValue, _OpenConnectionHandle))
            {
                LogCommandResult(returnValue);
                // The connection is marked closed even when the device reports failure, so the
                // next command reopens it.
                _IsConnected = false;
                return false;
            }

            _IsConnected = false;
            LogCommandResult(returnValue);

            return true;
        }

        /// <summary>
        /// If opening fails, returnValue still holds the open result, and the final log call
        /// reports that byte as the command result.
        /// </summary>
        public override bool StartDatalogger()
        {
            bool ret = false;
            byte returnValue;

            if (OpenConnectionSafe(out returnValue))
            {
                ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.Start, (byte)0x00, out returnValue);
            }

            LogCommandResult(returnValue);

            return ret;
        }

        /// <summary>
        /// Same open, command and log sequence as StartDatalogger, with the Stop command.
        /// </summary>
        public override bool StopDatalogger()
        {
            bool ret = false;
            byte returnValue;

            if (OpenConnectionSafe(out returnValue))
            {
                ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.Stop, (byte)0x00, out returnValue);
            }

            LogCommandResult(returnValue);

            return ret;
        }

        /// <summary>
        /// Same sequence as StartDatalogger, with the ForceTrigger command.
        /// </summary>
        public override bool ForceTrig()
        {
            bool ret = false;
            byte returnValue;

            if (OpenConnectionSafe(out returnValue))
            {
                ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.ForceTrigger, (byte)0x00, out returnValue);
            }

            LogCommandResult(returnValue);

            return ret;
        }

        /// <summary>
        /// The settings file path is requested from the device as file type 0x01. An empty path,
        /// for example after a failed open, returns false with settings left null.
        /// </summary>
        public override bool GetDataloggerSettings(out IDataloggerSettings settings)
        {
            bool ret = false;
            settings = null;

            string path = GetDeviceFilePath(0x01);

            if (!string.IsNullOrEmpty(path))
            {
                byte[] data;

                ret = _FileSystemService.GetFile(path, out data);

                if (ret)
                {
                    IDataloggerSettings newSettings = CreateSettingsFromStream(new MemoryStream(data));
                    settings = newSettings;
                }
                else
                {
                    logger.ErrorWithFormat(Resource.V300datalogger11serialnumberopenconnectionwithhandleunabletoupload, _DataloggerNumber, _OpenConnectionHandle, path);
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns string.Empty when opening fails. Otherwise it returns whatever GetPath writes;
        /// only the return byte of GetPath is logged, and its bool result is not checked.
        /// </summary>
        protected string GetDeviceFilePath(byte fileType)
        {
            string path = string.Empty;
            byte returnValue;

            if (OpenConnectionSafe(out returnValue))
            {
                _DataloggerProtocolObject.GetPath(_OpenConnectionHandle, fileType, out returnValue, out path);
                LogCommandResult(returnValue);
            }

            return path;
        }

        /// <summary>
        /// Both factories build the converter with the same endianness and services. This one
        /// copies settings already in memory, while the next one parses a stream. Both are virtual
        /// so a subclass can supply a different converter.
        /// </summary>
        protected virtual DataloggerSettingsBase CreateSettingsFromSettings(IDataloggerSettings dataloggerSettings)
        {
            DataloggerTableConverter reader = new DataloggerTableConverter(bigEndian, _TriggerFactory, _ReferenceFactory, _VariableCache, logger);
            reader.CopySettings(dataloggerSettings);
            return reader;
        }

        protected virtual DataloggerSettingsBase CreateSettingsFromStream(System.IO.Stream xmlStream)
        {
            DataloggerTableConverter reader = new DataloggerTableConverter(bigEndian, _TriggerFactory, _ReferenceFactory, _VariableCache, logger);
            reader.LoadFromStream(xmlStream);
            return reader;
        }

        /// <summary>
        /// Converts the settings to a byte stream and uploads it to the device's settings path. It
        /// then sends Restart so the device loads the file. If the restart fails, the
        /// configurations are deleted and the method still returns false.
        /// </summary>
        public override bool SetDataloggerSettings(IDataloggerSettings settings)
        {
            bool ret = false;

            string path = GetDeviceFilePath(0x01);
            if (!string.IsNullOrEmpty(path))
            {
                System.IO.Stream config = CreateSettingsFromSettings(settings).ToStream();
                byte[] fileToSend = new byte[config.Length];

                // A read shorter than the stream length leaves ret false and leads to the download
                // error log. Convert.ToInt32 throws OverflowException for streams longer than
                // int.MaxValue.
                if (config.Read(fileToSend, 0, Convert.ToInt32(config.Length)) == config.Length)
                {
                    ret = _FileSystemService.SendFile(path, fileToSend);
                }

                if (ret)
                {
                    // Restart the datalogger
                    ret = ResetSettings();

                    if (ret == false)
                    {
                        logger.ErrorWithFormat(Resource.V300datalogger11serialnumberconnectionwithhandlecanthandleconfigfiledirectly, _DataloggerNumber, _OpenConnectionHandle);
                        // The result is ignored, and ret stays false from the failed restart.
                        bool check = RestoreFactoryDefaults(); // ignore check, because this is just for the unlikely error case
                    }
                }
                else
                {
                    logger.ErrorWithFormat(Resource.V300datalogger11serialnumberopenconnectionwithhandleunabletodownload, _DataloggerNumber, _OpenConnectionHandle, path);
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends Restart. SetDataloggerSettings relies on it to apply a newly uploaded settings
        /// file.
        /// </summary>
        public override bool ResetSettings()
        {
            bool ret = false;
            byte returnValue = 0x00;

            if (OpenConnectionSafe(out returnValue))
            {
                ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.Restart, (byte)0x00, out returnValue);
            }

            LogCommandResult(returnValue);

            return ret;
        }

        /// <summary>
        /// Sends DeleteConfigurations. SetDataloggerSettings uses it as a fallback when a restart
        /// fails.
        /// </summary>
        public override bool RestoreFactoryDefaults()
        {
            bool ret = false;
            byte returnValue;

            if (OpenConnectionSafe(out returnValue))
            {
                ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.DeleteConfigurations, (byte)0x00, out returnValue);
            }

            LogCommandResult(returnValue);

            return ret;
        }

        /// <summary>
        /// The steps run in this order: open, status request 0x04, path of file type 0x03, index
        /// parsed from the file name, settings file, select-and-start command, data download, end
        /// command, and metadata file. Each step runs only if the previous one succeeded. The
        /// exception is the metadata file, which is read whenever the settings parsed.
        /// </summary>
        public override bool GetNewestDataloggerLogData(out IDataloggerLoggedData logdata)
        {
            bool ret = false;
            logdata = null;

            byte returnValue;
            if (OpenConnectionSafe(out returnValue))
            {
                IDataloggerDataFileInfo info = null;
                ret = GetDataFileInfo(out info);

                if (ret)
                {
                    string fileName;
                    ret = _DataloggerProtocolObject.GetPath(_OpenConnectionHandle, (byte)0x03, out returnValue, out fileName);
                    LogCommandResult(returnValue);

                    // A path with no file name part makes the method return false before any file
                    // is read.
                    string file = Path.GetFileName(fileName);
                    if (string.IsNullOrEmpty(file))
                    {
                        ret = false;
                    }

                    if (ret)
                    {
                        byte id = GetFileIndex(file);

                        returnValue = 0x00;

                        IDataloggerSignalLoggedData signals = null;
                        IDataloggerSettings sigSettings = null;
                        IDataloggerMetaData metaData = null;

                        // The directory comes from removing the file name from the full path, then
                        // the indexed settings name is combined with it. Example: "/d/log_7.dat"
                        // gives directory "/d/" and id 7.
                        string setting = System.IO.Path.Combine(fileName.Replace(Path.GetFileName(fileName), ""), string.Format(Resource.V300datalogger11serialnumber04d_log_settings, id));
                        byte[] setdata;

                        ret = _FileSystemService.GetFile(setting, out setdata);

                        // If the settings file cannot be fetched, sigSettings stays null and the
                        // method returns false with logdata null.
                        if (ret)
                        {
                            sigSettings = CreateSettingsFromStream(new MemoryStream(setdata));
                        }

                        if (sigSettings != null)
                        {
                            // The select command with the file index comes before the download,
                            // and the end command after it. If the download fails, the end command
                            // is not sent.
                            ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.DataLogSelectStartWriteProgress, id, out returnValue);
                            LogCommandResult(returnValue);

                            if (ret)
                            {
                                byte[] filedata;
                                ret = _FileSystemService.GetFile(fileName, out filedata);

                                if (ret)
                                {
                                    returnValue = 0x00;
                                    ret = _DataloggerProtocolObject.SendControlCommand(_OpenConnectionHandle, (byte)DataloggerControlCommand.DataLogEndWriteProgress, id, out returnValue);
                                    // Samples are parsed from the downloaded bytes using the
                                    // signal list and trigger taken from the same index's settings
                                    // file.
                                    signals = new SignalLoggedData(new MemoryStream(filedata), sigSettings.Signals, sigSettings.Trigger, logger);
                                    LogCommandResult(returnValue);
                                }
                            }


                            // Metadata is fetched even when the data download failed. The method's
                            // result reflects both the data download and the metadata read.
                            string metaFile = System.IO.Path.Combine(fileName.Replace(Path.GetFileName(fileName), ""), string.Format(Resource.V300datalogger11serialnumber04d_log_metadata, id));
                            byte[] metaData2;
                            bool metaRet = _FileSystemService.GetFile(metaFile, out metaData2);
                            if (metaRet)
                            {
                                metaData = new DataloggerMetaData(new MemoryStream(metaData2), logger);
                            }
                            // True only if both the data download and the metadata read succeeded.
                            // logdata is still built with whichever of signals and metaData are
                            // null.
                            ret = ret && metaRet;

                            logdata = new ArchivedDataloggerData(logger, sigSettings, signals, metaData, _ArchiveFactory);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// fromFlash and history are not used, so this always returns the newest log.
        /// </summary>
        public override bool GetDataloggerLogData(out IDataloggerLoggedData logdata, bool fromFlash = true, int history = 0)
        {
            return GetNewestDataloggerLogData(out logdata);
        }

        /// <summary>
        /// Takes the run of digits just before a four-character extension. For example,
        /// "log_7.dat" gives 7 and "log_12.dat" gives 12. Byte.Parse throws if the character
        /// just before the extension is not a digit.
        /// </summary>
        protected byte GetFileIndex(string path)
        {
            // end is the index of the extension dot. Example: "12.dat" gives end = 2 and start =
            // 1; path[0] is a digit, so start becomes 0 and "12" is parsed. Indexes above 255
            // throw OverflowException, and names shorter than five characters make Substring
            // throw.
            int end = path.Length - 4;
            int start = end - 1;
            while (start > 0 && char.IsDigit(path[start - 1]))
            {
                start--;
            }
            return Byte.Parse(path.Substring(start, end - start));
        }

        /// <summary>
        /// The connection is not opened here, so the caller must already hold a valid handle. The
        /// reply must have at least three bytes, which become the file info.
        /// </summary>
        protected bool GetDataFileInfo(out IDataloggerDataFileInfo info)
        {
            info = null;
            byte[] data = null;

            byte returnValue;
            bool ret = _DataloggerProtocolObject.GetStatusInfo(_OpenConnectionHandle, (byte)0x04, 0x00, out returnValue, out data);
            LogCommandResult(returnValue);

            if (ret)
            {
                info = new DataloggerFileInfo(data[0], data[1], data[2]);
            }

            return ret;
        }

        /// <summary>
        /// Status request 0x02 reads the first two reply bytes as an unsigned timestamp. Example:
        /// bytes 0x01 0x02 give 258 when bigEndian is true and 513 when it is false. A failed open
        /// returns false with statusAndValues null.
        /// </summary>
        public override bool GetCurrentSignalvalues(out IDataloggerSignalValues statusAndValues)
        {
            lock (_LockConnect)
            {
                bool ret = false;
                statusAndValues = null;

                byte returnValue = 0x00;
                if (OpenConnectionSafe(out returnValue))
                {
                    byte[] data = null;
                    ret = _DataloggerProtocolObject.GetStatusInfo(_OpenConnectionHandle, (byte)0x02, 0x00, out returnValue, out data);
                    LogCommandResult(returnValue);

                    if (ret)
                    {
                        ushort timestamp = EndianBitConverter.ReadUInt16(data, 0, bigEndian);
                        statusAndValues = new StatusSnapshot(new LoggerStatus(timestamp));
                        ret = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// The base is disposed first, and only then is an open connection closed.
        /// CloseConnectionSafe keeps any exception from escaping.
        /// </summary>
        public virtual void Dispose()
        {
            base.Dispose();

            if (_IsConnected == true)
            {
                CloseConnectionSafe();
            }
        }
        #endregion
    }
}
