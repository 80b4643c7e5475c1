/*
 * Checks that an archived application may be loaded onto the drive and, if it may, hands the
 * archive to the vfsExecuter together with a short text built in memory. Execute(string) tests and
 * opens the archive file, then defers to Execute(IArchive), which reads the application info, runs
 * CheckPreconditions and only then builds the text and runs the executer. CheckPreconditions tries
 * the motor state, the drive type and the firmware interface in that order, stopping at the first
 * failure. The class also lists the applications stored under numbers 1 to 10 and selects the
 * active one through the injected objects.
 */
namespace App
{
    using GARDEZO.Core.Common.Identification;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Common.Return;
    using GARDEZO.Core.Device.Control;
    using GARDEZO.Core.Device.Identification;
    using GARDEZO.Core.Drive.Application;
    using GARDEZO.Core.Platform.IO.Compression;
    using GARDEZO.Core.Transport.HMI.Object;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    public class ApplicationUpdateService2 : IApplicationUpdateService
    {
        private readonly IVfsExecuter vfsExecuter;
        private readonly IDeviceControlInterface deviceControl;
        private readonly IDeviceInfoService deviceInfoService;
        private readonly IInitObject initObject;
        private readonly IApplicationNameObject applicationNameObject;
        private readonly IArchiveFactory archiveFactory;
        private readonly ILogger logger;

        public ApplicationUpdateService2(IVfsExecuter vfsExecuter, IDeviceControlInterface deviceControl, IDeviceInfoService deviceInfoService, IInitObject initObject, IApplicationNameObject applicationNameObject, IArchiveFactory archiveFactory, ILogger logger)
        {
            this.vfsExecuter = vfsExecuter;
            this.deviceControl = deviceControl;
            this.deviceInfoService = deviceInfoService;
            this.initObject = initObject;
            this.applicationNameObject = applicationNameObject;
            this.archiveFactory = archiveFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Throws InvalidOperationException when the archive's application info has no file name. A
        /// failed precondition is returned as is, and nothing reaches the executer. Otherwise four
        /// decoded lines are written, the third formatted with the file name, and Ok is reported
        /// once the executer call returns.
        /// </summary>
        public IServiceReturn Execute(IArchive archive)
        {
            ApplicationInfo applicationInfo;
            using (MemoryStream stream = new MemoryStream())
            {
                applicationInfo = TalsatorInfoReader.ReadApplicationInfo(archive, 1);
                if (applicationInfo.FileName == null)
                {
                    throw new InvalidOperationException(string.Format(EncodedStrings.DecodeString(49573), EncodedStrings.DecodeString(44007)));
                }
                ServiceResult checkResult = this.CheckPreconditions(applicationInfo.ApplicationDriveType, applicationInfo.ApplicationFwId);
                if (!checkResult.Ok)
                {
                    return checkResult;
                }
                // Flush moves the writer's buffered text into the stream, and Seek rewinds it.
                // Without both, the executer would read from the end or find nothing written.
                StreamWriter writer = new StreamWriter(stream);
                writer.WriteLine(EncodedStrings.DecodeString(49656));
                writer.WriteLine(EncodedStrings.DecodeString(49705));
                writer.WriteLine(EncodedStrings.DecodeString(49718), applicationInfo.FileName);
                writer.WriteLine(EncodedStrings.DecodeString(49755));
                writer.Flush();
                stream.Seek(0L, SeekOrigin.Begin);
                // The stream is disposed when the using block ends, so the executer gets it only
                // for the length of this call.
                this.vfsExecuter.Execute(new ArchiveFileProvider(archive), stream);
            }
            return new ServiceResult { Ok = true };
        }

        /// <summary>
        /// TestArchive is called with null as its second argument. An archive that fails the test
        /// yields UnsupportedArchiveFormat and is never opened.
        /// </summary>
        public IServiceReturn Execute(string archivePath)
        {
            if (this.archiveFactory.TestArchive(archivePath, null))
            {
                IArchive archive = this.archiveFactory.OpenArchive(archivePath);
                return this.Execute(archive);
            }
            return new ServiceResult { Ok = false, Error = ServiceError.UnsupportedArchiveFormat };
        }

        public bool SetActiveApplication(byte applicationNumber)
        {
            // The short written by the init object is discarded, so callers get only the returned
            // bool.
            short result;
            return this.initObject.SetActiveApplication(applicationNumber, out result);
        }

        /// <summary>
        /// Probes application numbers 1 to 10 inclusive and leaves out numbers for which the name
        /// object returns null, so an empty dictionary means none was found.
        /// </summary>
        public IDictionary<byte, IApplicationInfoStructure> ListApplications()
        {
            Dictionary<byte, IApplicationInfoStructure> dictionary = new Dictionary<byte, IApplicationInfoStructure>();
            for (byte i = 1; i <= 10; i++)
            {
                IApplicationInfoStructure structure = this.applicationNameObject.ReadApplicationInfo(i);
                if (structure != null)
                {
                    dictionary[i] = structure;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Only the motor check logs here; the drive type and firmware checks log their own reasons
        /// before returning false.
        /// </summary>
        private ServiceResult CheckPreconditions(string applicationDriveType, string applicationFwId)
        {
            if (!this.IsMotorStopped())
            {
                this.logger.ErrorWithFormat(EncodedStrings.DecodeString(49810), new object[0]);
                return new ServiceResult { Ok = false, Error = ServiceError.ApplicationLoading_MotorRunning };
            }
            if (!this.IsDriveTypeCompatible(applicationDriveType))
            {
                return new ServiceResult { Ok = false, Error = ServiceError.ApplicationLoading_DriveType_MisMatch };
            }
            if (!this.IsFirmwareInterfaceCompatible(applicationFwId))
            {
                return new ServiceResult { Ok = false, Error = ServiceError.ApplicationLoading_FwInterface_MisMatch };
            }
            return new ServiceResult { Ok = true };
        }

        /// <summary>
        /// A missing or empty drive type from the device counts as incompatible.
        /// </summary>
        private bool IsDriveTypeCompatible(string applicationDriveType)
        {
            string info = this.deviceInfoService.GetInfo(DeviceInfoType.DriveType);
            if (string.IsNullOrEmpty(info))
            {
                this.logger.ErrorWithFormat(EncodedStrings.DecodeString(49911), new object[] { DeviceInfoType.DriveType });
                return false;
            }
            // This is a substring test, not equality: a device type of "AB" matches an application
            // drive type of "XABY" or "AB,CD".
            if (applicationDriveType.Contains(info))
            {
                return true;
            }
            this.logger.ErrorWithFormat(EncodedStrings.DecodeString(49948), new object[] { info, applicationDriveType });
            return false;
        }

        private bool IsFirmwareInterfaceCompatible(string applicationFwId)
        {
            string info = this.deviceInfoService.GetInfo(DeviceInfoType.NX_FirmwareInterface);
            if (string.IsNullOrEmpty(info))
            {
                this.logger.ErrorWithFormat(EncodedStrings.DecodeString(49911), new object[] { DeviceInfoType.NX_FirmwareInterface });
                return false;
            }
            // Requires an equal major part, then compares the whole strings as invariant-culture
            // decimals, the form in which the device reports its interface version (raw / 100); e.g.
            // device 3.12 rejects application 3.4, because 3.12 < 3.4.
            string[] deviceParts = info.Split(new char[] { '.' });
            // Both strings must parse. A non-numeric major part, or a whole string that is not an
            // invariant-culture number, makes Convert throw instead of this method returning
            // false.
            string[] applicationParts = applicationFwId.Split(new char[] { '.' });
            int deviceMajor = Convert.ToInt32(deviceParts[0]);
            int applicationMajor = Convert.ToInt32(applicationParts[0]);
            double applicationVersion = Convert.ToDouble(applicationFwId, CultureInfo.InvariantCulture);
            double deviceVersion = Convert.ToDouble(info, CultureInfo.InvariantCulture);
            // For example, device "3.20" and application "3.15" have majors 3 and 3, and 3.2 >=
            // 3.15, so the application is accepted. Device "4.0" rejects the same application on
            // the major part alone.
            if ((deviceMajor == applicationMajor) && (deviceVersion >= applicationVersion))
            {
                return true;
            }
            this.logger.ErrorWithFormat(EncodedStrings.DecodeString(50088), new object[] { info, applicationFwId });
            return false;
        }

        /// <summary>
        /// Reads a fresh status through GetStatus, and any state other than NotRunning blocks
        /// loading.
        /// </summary>
        private bool IsMotorStopped()
        {
            return (this.deviceControl.GetStatus().MotorState == MotorState.NotRunning);
        }
    }
}
