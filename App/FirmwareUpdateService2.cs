/*
 * Flashes device firmware from an archive whose ini entry lists loader and firmware pairs, each
 * tied to a boot version. Execute checks the ini syntax version. When the connection is Disabled,
 * it also checks the system software identification and the motor state. For syntax version 2,
 * FlashFirmware builds the pairs and an erase pool list, then FlashTarget resets and syncs the
 * target, picks the pair for its reported boot version, loads the loader, erases pools and loads
 * the firmware. Execute then drops the serial link to 9600 baud, waits and sets the package name.
 * LoadIniFile fills the shared iniFile field, so it must run before FlashFirmware.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using global::GARDEZO.Core.Common.Communication;
    using global::GARDEZO.Core.Common.Identification;
    using global::GARDEZO.Core.Common.Logger;
    using global::GARDEZO.Core.Common.Return;
    using global::GARDEZO.Core.Communication.Media;
    using global::GARDEZO.Core.Device.Control;
    using global::GARDEZO.Core.Drive.Firmware;
    using global::GARDEZO.Core.Platform.IO.Compression;
    using global::GARDEZO.Core.Platform.Threading.Tasks;
    using global::GARDEZO.Core.Transport.Common.Update;
    using global::GARDEZO.Core.Transport.HMI.Object;
    using global::GARDEZO.Core.Transport.SLoad.Update;

    public class FirmwareUpdateService2 : global::GARDEZO.Core.Drive.Firmware.IFirmwareUpdateService
    {
        /// <summary>
        /// Timeout passed to flashService.Sync in FlashTarget.
        /// </summary>
        public const int SyncTimeout = 8000;

        /// <summary>
        /// Execute rejects any ini syntax version above this, and only version 2 leads to flashing.
        /// </summary>
        public const int MaxTalsatorSyntaxVersion = 2;

        public const int MaxFirmwareEntries = 5;

        public const int ErasePoolCount = 5;

        private readonly global::GARDEZO.Core.Transport.SLoad.Update.ISLoadFirmwareFlashService flashService;
        private readonly global::GARDEZO.Core.Communication.Media.IDeviceConnection deviceConnection;
        private readonly global::GARDEZO.Core.Transport.HMI.Object.IInitObject initObject;
        private readonly global::GARDEZO.Core.Device.Control.IDeviceControlInterface deviceControl;

        private readonly ISerialDataLink serialDataLink;
        private readonly global::GARDEZO.Core.Communication.Media.IMessageChannelReserver channelReserver;
        private readonly global::GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask;
        private readonly global::GARDEZO.Core.Common.Communication.IProtocolSettings protocolSettings;
        private readonly global::GARDEZO.Core.Platform.IO.Compression.IArchiveFactory archiveFactory;
        private readonly global::GARDEZO.Core.Common.Logger.ILogger logger;

        /// <summary>
        /// Set to Enabled in the constructor when the connection is not Disconnected, and not
        /// changed afterwards in this class. Execute runs its identification and motor checks only
        /// when this is Disabled. FlashTarget skips the device reset when it is Enabled.
        /// </summary>
        private ToggleState2 connectionState;
        /// <summary>
        /// Loaded by LoadIniFile during Execute and read by Execute and FlashFirmware. Each
        /// successful load replaces it.
        /// </summary>
        private IniFile iniFile;


        public FirmwareUpdateService2(global::GARDEZO.Core.Transport.SLoad.Update.ISLoadFirmwareFlashService flashService
            , global::GARDEZO.Core.Communication.Media.IDeviceConnection deviceConnection
            , global::GARDEZO.Core.Transport.HMI.Object.IInitObject initObject
            , global::GARDEZO.Core.Device.Control.IDeviceControlInterface deviceControl
            , ISerialDataLink serialDataLink
            , global::GARDEZO.Core.Communication.Media.IMessageChannelReserver channelReserver
            , global::GARDEZO.Core.Platform.Threading.Tasks.ICurrentTask currentTask
            , global::GARDEZO.Core.Common.Communication.IProtocolSettings protocolSettings
            , global::GARDEZO.Core.Platform.IO.Compression.IArchiveFactory archiveFactory
            , global::GARDEZO.Core.Common.Logger.ILogger logger)
        {
            this.flashService = flashService;
            this.deviceConnection = deviceConnection;
            // Only the protocol state at construction counts, so a later connect or disconnect
            // does not update connectionState.
            if (this.deviceConnection.ProtocolState != ProtocolState.Disconnected)
            {
                connectionState = ToggleState2.Enabled;
            }
            this.initObject = initObject;
            this.deviceControl = deviceControl;
            this.serialDataLink = serialDataLink;
            this.channelReserver = channelReserver;
            this.currentTask = currentTask;
            this.protocolSettings = protocolSettings;
            this.archiveFactory = archiveFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Returns a failed ServiceResult for a missing ini file, a syntax version above 2, a
        /// failed identification, an incompatible system program, a running motor, a failed flash
        /// or an unset package name. Cancellation is reported by throwing
        /// OperationCanceledException. A null token is replaced by a new one, so the later checks
        /// need no null test.
        /// </summary>
        public IServiceReturn Execute(IArchive archive, string packageName, int initialBaudRate = 115200, int baudRate = 115200, FirmwareUpdateProgress progress = null, CancellationToken cancellationToken = null)
        {
            cancellationToken = cancellationToken ?? new CancellationToken();
            // Properties from the archive comment. Only the VB entry is read, in the compatibility
            // check below.
            Dictionary<string, string> properties = ReadArchiveProperties(archive);
            if (!LoadIniFile(archive))
            {
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_IniFileMissing };
            }

            // A missing key yields 0. That passes the version check but skips flashing, so such an
            // archive returns Ok without touching the device.
            int talsatorSyntaxVer = iniFile.GetInt(EncodedStrings.DecodeString(44552), EncodedStrings.DecodeString(44569), 0);
            if (MaxTalsatorSyntaxVersion < talsatorSyntaxVer)
            {
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_UnknownTalsatorSyntaxVersion };
            }
            // The identification and motor checks run only in the Disabled state. Any other state
            // goes straight to the syntax version branch.
            if (connectionState == ToggleState2.Disabled)
            {
                var identification = GetSystemSoftwareIdentification();
                if (identification == null)
                {
                    return new ServiceResult() { Ok = false, Error = ServiceError.Unknown };
                }

                // The VB property is compared only when the code, the VB_id and ExtraData[6] all
                // match. Any other device passes, and so does an archive without a VB property.
                if (identification.WelvoviaCode == EncodedStrings.DecodeString(44596))
                {
                    if (identification.VB_id == 661)
                    {
                        if (identification.ExtraData[6] == 1 || identification.ExtraData[6] == 2)
                        {
                            string vb;
                            properties.TryGetValue(ModuleHeaderField.VB.ToString(), out vb);
                            if (!string.IsNullOrEmpty(vb))
                            {
                                // The VB property must contain the device's VB_id followed by a
                                // fixed suffix. For VB_id 661, that means the text "661" directly
                                // followed by that suffix.
                                if (!vb.Contains(identification.VB_id + EncodedStrings.DecodeString(6805)))
                                {
                                    return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_IncomptaibleSystemProgram };
                                }
                            }
                        }
                    }
                }

                // If the archive is incompatible and the motor is running, the incompatibility
                // error is returned, because it is checked first.
                if (IsMotorRunning())
                {
                    return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_MotorRunning };
                }
            }

            // Versions 0 and 1 fall through to a successful result without flashing.
            if (talsatorSyntaxVer == 2)
            {
                IServiceReturn ret = FlashFirmware(archive, initialBaudRate, baudRate, progress, cancellationToken);
                if (!ret.Ok)
                {
                    return ret;
                }

                if (progress != null)
                {
                    // Progress 0 of 1 marks the start of the post-update phase. The 1 of 1 report
                    // is sent only after the package name is set.
                    progress(FirmwareUpdatePhase.NxPostUpdate, 0, 1);
                }

                // Switches the local serial link to 9600 baud, then waits ten seconds in
                // one-second steps. Cancellation is checked after each step, so a cancel takes
                // effect within about a second.
                bool baudRateChanged = serialDataLink.ChangeBaudRate(9600);
                for (int i = 0; i < 10; i++)
                {
                    currentTask.Delay(1000);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                    }
                }
                bool nameOk = false;
                // Only an exception causes a retry. A call that returns, true or false, leaves the
                // loop at once, so a false answer is not retried. There are up to ten attempts,
                // one second apart, and cancellation is checked after each failed attempt.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        nameOk = SetPackageName(packageName);
                        break;
                    }
                    catch (Exception)
                    {
                        logger.Debug(EncodedStrings.DecodeString(44603));
                        currentTask.Delay(1000);
                    }
                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                    }
                }



                // False both when the device refused the name and when all ten attempts threw.
                if (!nameOk)
                {
                    return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToSetTalsatorName };
                }

                if (progress != null)
                {
                    progress(FirmwareUpdatePhase.NxPostUpdate, 1, 1);
                }
            }
            return new ServiceResult() { Ok = true };
        }

        /// <summary>
        /// Opens the archive only if the factory recognises its format. Otherwise it returns
        /// UnsupportedArchiveFormat without touching the device.
        /// </summary>
        public IServiceReturn Execute(string archivePath, string packageName, int initialBaudRate = 115200, int baudRate = 115200, FirmwareUpdateProgress progress = null, CancellationToken cancellationToken = null)
        {
            if (archiveFactory.TestArchive(archivePath))
            {
                var archive = archiveFactory.OpenArchive(archivePath);
                return Execute(archive, packageName, initialBaudRate, baudRate, progress, cancellationToken);
            }
            else
            {
                return new ServiceResult() { Ok = false, Error = ServiceError.UnsupportedArchiveFormat };
            }
        }

        /// <summary>
        /// Splits the archive comment on CR and LF into key=value rows, skipping empty rows such as
        /// the one between CR and LF. A row without '=' gets an empty value, and in "A=B=C" only
        /// "B" is kept. Keys go through Dictionary.Add, so a key repeated in the comment throws
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, string> ReadArchiveProperties(IArchive archive)
        {
            var ret = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(archive.ArchiveComment))
            {
                foreach (var row in archive.ArchiveComment.Split(new[] { '\r', '\n' }))
                {
                    if (!string.IsNullOrEmpty(row))
                    {
                        var kvp = row.Split('=');
                        ret.Add(kvp[0], kvp.Length > 1 ? kvp[1] : "");
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes the first entry whose path ends with the fixed ini suffix and stores it in
        /// iniFile. When none is found it returns false and leaves iniFile unchanged.
        /// </summary>
        private bool LoadIniFile(IArchive archive)
        {
            string iniPath = null;
            foreach (var path in archive.GetEntryList())
            {
                if (path.EndsWith(EncodedStrings.DecodeString(44690)))
                {
                    iniPath = path;
                    break;
                }
            }
            if (iniPath == null)
            {
                return false;
            }
            else
            {
                var entry = archive.GetEntry(iniPath);
                iniFile = new IniFile(entry.Content, EncodedStrings.DecodeString(685));
                return true;
            }
        }

        /// <summary>
        /// Returns null when GetDeviceData reports failure; the error code is discarded.
        /// </summary>
        private IIdentificationStructure GetSystemSoftwareIdentification()
        {
            IIdentificationStructure ret;
            short errCode;
            if (!initObject.GetDeviceData(TypeOfDevice.SystemSoftware, out ret, out errCode))
            {
                return null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the device's answer and does not pass on the error code. Exceptions from the
        /// call reach the retry loop in Execute.
        /// </summary>
        private bool SetPackageName(string packageName)
        {
            short errorCode;
            bool ok = initObject.SetSoftwarePackageName(packageName, out errorCode);
            return ok;
        }

        /// <summary>
        /// Reads the device status on each call. Any motor state other than Running counts as not
        /// running.
        /// </summary>
        private bool IsMotorRunning()
        {
            return deviceControl.GetStatus().MotorState == MotorState.Running;
        }

        /// <summary>
        /// Reads numbered keys 0 to 4 from a fixed ini section. Each non-empty value whose text
        /// starts with the expected prefix names a section, and that section's target, loader and
        /// firmware keys build one pair.
        /// </summary>
        private IServiceReturn FlashFirmware(IArchive archive, int initialBaudRate, int baudRate, FirmwareUpdateProgress progress, CancellationToken cancellationToken)
        {
            List<global::GARDEZO.Core.Drive.Firmware.IFirmware> firmwares = new List<global::GARDEZO.Core.Drive.Firmware.IFirmware>();

            int k = 0;
            while (k < 5)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                }

                string odd = iniFile[EncodedStrings.DecodeString(44699), EncodedStrings.DecodeString(44718) + k.ToString()];

                if (!string.IsNullOrEmpty(odd))
                {
                    if (odd.StartsWith(EncodedStrings.DecodeString(44733), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The target becomes the pair's BootVersion, which FlashTarget matches
                        // against the boot version the device reports. A missing key gives 0.
                        short target = (short)iniFile.GetInt(odd, EncodedStrings.DecodeString(44750), 0);
                        string loaderName = iniFile[odd, EncodedStrings.DecodeString(44773)];
                        var loader = archive.GetEntry(loaderName);

                        string firmwareName = iniFile[odd, EncodedStrings.DecodeString(44786)];
                        var firmware = archive.GetEntry(firmwareName);
                        FirmwareEntry loaderAndFirmware = new FirmwareEntry(target, loaderName, loader, firmwareName, firmware);
                        firmwares.Add(loaderAndFirmware);
                        logger.DebugWithFormat(EncodedStrings.DecodeString(44803), new object[] { loaderAndFirmware.BootVersion, loaderAndFirmware.LoaderName, loaderAndFirmware.FirmwareName });
                        // A target of 0xC also registers the same loader and firmware under boot
                        // version 2. It then advances k an extra step, so the next numbered key is
                        // skipped: with target 0xC at key 1, key 2 is never read.
                        if (target == 0xC)
                        {
                            firmwares.Add(new FirmwareEntry(0x2, loaderName, loader, firmwareName, firmware));
                            k++;
                        }
                    }
                }
                k++;
            }
            byte[] erasePools;
            // The erase pool list comes from the firmware of the first pair found, whatever its
            // boot version. The same list is used for whichever pair FlashTarget selects. A
            // non-zero return aborts before the device is touched.
            if (SLoadFrames.ExtractData(firmwares[0].Firmware, out erasePools) != 0)
            {
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToGetPoolEraseString };
            }
            IServiceReturn result = FlashTarget(firmwares, initialBaudRate, baudRate, erasePools, progress, cancellationToken);
            if (!result.Ok)
            {
                return result;
            }
            return new ServiceResult() { Ok = true };
        }

        /// <summary>
        /// Public wrapper over the flash service. FlashTarget calls it after sync to learn which
        /// pair to load.
        /// </summary>
        public bool TryReadTargetId(out ushort bootVersion, out ushort targetId)
        {
            return flashService.ReadTargetId(out bootVersion, out targetId);
        }

        /// <summary>
        /// The steps run in this order: reset, sync, read target id, loader at initialBaudRate,
        /// pool erase, then firmware at baudRate. Short delays separate the steps, with a
        /// BaudRateChangeDelay wait after each baud change.
        /// </summary>
        private IServiceReturn FlashTarget(IList<global::GARDEZO.Core.Drive.Firmware.IFirmware> firmwares, int initialBaudRate, int baudRate, byte[] erasePools, FirmwareUpdateProgress progress, CancellationToken cancellationToken)
        {
            bool resetOk = true;

            // When the connection is Enabled, no reset is requested and resetOk stays true, so
            // Sync alone decides.
            if (connectionState != ToggleState2.Enabled)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                }

                resetOk = initObject.ResetDevice();
            }

            // Reserving the channel stops other traffic during flashing. Every cancel path and
            // every error return after this point releases it.
            channelReserver.Reserved = true;

            if (!resetOk || !flashService.Sync(SyncTimeout))
            {
                channelReserver.Reserved = false;
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_ResetAndSynFailed };
            }
            if (cancellationToken.IsCancellationRequested)
            {
                channelReserver.Reserved = false;
                throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
            }

            ushort bootVersion;
            ushort targetId;
            if (!TryReadTargetId(out bootVersion, out targetId))
            {
                channelReserver.Reserved = false;
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_ReadingTargetIdFailed };
            }

            logger.DebugWithFormat(EncodedStrings.DecodeString(44933), new object[] { bootVersion, targetId });

            global::GARDEZO.Core.Drive.Firmware.IFirmware loaderAndFirmware = null;
            // The first pair whose BootVersion equals the reported boot version wins. A device
            // reporting 2 gets the pair added for a 0xC entry, unless an earlier key already
            // produced boot version 2.
            foreach (var candidate in firmwares)
            {
                if (candidate.BootVersion == bootVersion)
                {
                    loaderAndFirmware = candidate;
                    break;
                }
            }

            if (loaderAndFirmware == null)
            {
                channelReserver.Reserved = false;
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_NoValidFirmwareFound };
            }

            logger.DebugWithFormat(EncodedStrings.DecodeString(44998), new object[] { loaderAndFirmware.BootVersion, loaderAndFirmware.LoaderName, loaderAndFirmware.FirmwareName });

            currentTask.Delay(200);

            if (!flashService.SetBaudRate(initialBaudRate))
            {
                channelReserver.Reserved = false;
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToSetInitialBaudrate };
            }

            currentTask.Delay((int)protocolSettings.BaudRateChangeDelay);

            try
            {
                // The loader is sent at initialBaudRate. The last argument is true here and false
                // for the firmware load below.
                if (flashService.LoadRecord(loaderAndFirmware.Loader, progress, FirmwareUpdatePhase.NxLoader, cancellationToken, true) != 0)
                {
                    channelReserver.Reserved = false;
                    return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToLoadRecord };
                }
            }
            catch (OperationCanceledException)
            {
                channelReserver.Reserved = false;
                throw;
            }

            currentTask.Delay(200);

            if (erasePools != null)
            {
                if (progress != null)
                {
                    progress(FirmwareUpdatePhase.NxErasePool, 0, erasePools.Length);
                }


                // Only bytes 1 to 4 trigger an erase, of the byte value minus one, so a byte of 3
                // erases pool 2. Other bytes are skipped without a progress report, so the last
                // report can be below Length.
                for (int poolIndex = 0; poolIndex < erasePools.Length; poolIndex++)
                {
                    if (erasePools[poolIndex] > 0 && erasePools[poolIndex] < 5)
                    {
                        if (!flashService.ErasePool((byte)(erasePools[poolIndex] - 1)))
                        {
                            channelReserver.Reserved = false;
                            return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToEraseTargetPool };
                        }
                        if (progress != null)
                        {
                            progress(FirmwareUpdatePhase.NxErasePool, poolIndex + 1, erasePools.Length);
                        }
                    }
                    // Cancellation is checked after every byte, whether it was erased or skipped.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        channelReserver.Reserved = false;
                        throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                    }
                }
            }
            currentTask.Delay(200);

            // The firmware is sent at the requested baudRate, only after the loader has been
            // loaded and the pools erased.
            if (!flashService.SetBaudRate(baudRate))
            {
                channelReserver.Reserved = false;
                return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToSetBaudrate };
            }

            currentTask.Delay((int)protocolSettings.BaudRateChangeDelay);

            try
            {
                if (flashService.LoadRecord(loaderAndFirmware.Firmware, progress, FirmwareUpdatePhase.NxFirmware, cancellationToken, false) != 0)
                {
                    channelReserver.Reserved = false;
                    return new ServiceResult() { Ok = false, Error = ServiceError.FirmwareFlash_FailedToLoadRecord };
                }
            }
            catch (OperationCanceledException)
            {
                channelReserver.Reserved = false;
                throw;
            }

            currentTask.Delay(200);
            // Released only after the final delay, so the channel stays reserved through it.
            channelReserver.Reserved = false;
            return new ServiceResult() { Ok = true };
        }
    }
}
