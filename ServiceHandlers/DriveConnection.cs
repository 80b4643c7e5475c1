using System.Collections.Generic;
using App.Configuration;
using App.SafetyConfig;
using Safe.Core.Container.Manager;

namespace ServiceHandlers
{
    /// <summary>
    /// A connected drive, as the handlers use it: its version, container, faults, log, status and
    /// passwords, each passed on to the device.
    /// </summary>
    public class DriveConnection
    {
        public DriveConnection(IDevice device)
        {
            Device = device;
            Version = new BoardVersion(device.NextFrame);
        }

        public IDevice Device { get; private set; }

        /// <summary>The safety board's software version, read when the drive was connected.</summary>
        public BoardVersion Version { get; private set; }

        public bool IsConnected
        {
            get { return Device.IsOnline; }
        }

        public void ResetFaults()
        {
            Device.ClearFaultRecords();
        }

        public bool TryReadFaults(out IList<FaultRecord> faults)
        {
            return Device.GetFaultRecords(out faults);
        }

        public ProjectConfig ReadMonitoringData()
        {
            return Device.BuildConfiguration();
        }

        public bool GetLog(out IList<LogEntry> entries)
        {
            return Device.BuildTelegrams(out entries);
        }

        /// <summary>The drive checks the current admin password.</summary>
        public bool ChangeAdminPassword(string adminPassword, string newPassword)
        {
            return Device.ChangeAdminKey(adminPassword, newPassword);
        }

        /// <summary>The drive checks the current admin password.</summary>
        public bool ChangeServicePassword(string adminPassword, string newPassword)
        {
            return Device.ChangeServiceKey(adminPassword, newPassword);
        }

        public bool IndcomServiceToolReady
        {
            get { return Device.IsOnline; }
        }

        public SafetyStatus IndcomOperatingStatusMonitor
        {
            get { return Device.StatusSnapshot; }
        }

        public void StartTest(bool active)
        {
            Device.EnableSafeMode(active);
        }

        public void StopTest(bool coast)
        {
            Device.DisableSafeMode(coast);
        }

        public bool TryReset()
        {
            Device.ClearFaultRecords();
            return true;
        }

        public double Speed
        {
            set { Device.Speed = value; }
        }

        /// <summary>The version values of the safety board the version dialogs compare.</summary>
        public BoardVersion MonitorValues
        {
            get { return Version; }
        }

        /// <summary>The container last read from or written to the drive.</summary>
        public DriveEntry Container
        {
            get { return Device.Container; }
        }

        public DriveSummary ModalVersion
        {
            get { return new DriveSummary { Version = Version.Text }; }
        }

        public bool ReadContainer(out ContainerError error)
        {
            return Device.TryReadContainer(out error);
        }

        /// <summary>Starts a transfer: the drive takes the container for verification.</summary>
        public bool WriteContainer(DriveEntry container, string password, out ContainerError error, out uint errorCode)
        {
            return Device.TryExportContainer((Container2)container, password, out error, out errorCode);
        }

        public bool WriteSealedContainer(DriveEntry container, string password, out ContainerError error,
            out uint errorCode, bool validate, bool overwrite)
        {
            return Device.TryImportContainer((Container2)container, password, out error, out errorCode, validate, overwrite);
        }

        public bool SealContainer(out ContainerError error)
        {
            return Device.SealContainer(out error);
        }

        public bool ContainerTransferProcessReady
        {
            get { return Device.ContainerTransferProcessReady; }
        }
    }
}
