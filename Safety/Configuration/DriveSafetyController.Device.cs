using System.Collections.Generic;
using App.Configuration;
using App.SafetyConfig;
using TransferState = Safe.Core.Container.Manager.ContainerError;

namespace Safety.Configuration
{
    /// <summary>
    /// The drive as the program's device (IDevice): each member is the controller's own work under
    /// the name the handlers reach it by.
    /// </summary>
    public partial class DriveSafetyController
    {
        string IDevice.DeviceName { get { return DriveName; } }

        bool IDevice.IsOnline { get { return IsConnected; } }

        VseVersionBase IDevice.NextFrame { get { return StatusReporter; } }

        StatusFlags IDevice.RandomFlags { get { return CurrentStatusFlags; } }

        SafetyStatus IDevice.StatusSnapshot { get { return OperatingStatus; } }

        double IDevice.Speed { set { SpeedReference = value; } }

        void IDevice.EnableSafeMode(bool active) { StartMotor(active); }

        void IDevice.DisableSafeMode(bool active) { StopMotor(active); }

        bool IDevice.ChangeAdminKey(string oldKey, string newKey) { return ChangeAdminPassword(oldKey, newKey); }

        bool IDevice.ChangeServiceKey(string oldKey, string newKey) { return ChangeServicePassword(oldKey, newKey); }

        ProjectConfig IDevice.BuildConfiguration() { return ReadMonitoringData(); }

        bool IDevice.BuildTelegrams(out IList<LogEntry> telegrams) { return ReadActivityLog(out telegrams); }

        bool IDevice.GetFaultRecords(out IList<FaultRecord> faultRecords) { return ReadActiveFaults(out faultRecords); }

        void IDevice.ClearFaultRecords() { ResetActiveFaults(); }

        Container2 IDevice.Container { get { return container; } }

        bool IDevice.TryReadContainer(out TransferState state) { return ReadSealedContainer(out state); }

        /// <summary>Writes a sealed container; validate asks for the end delimiter, overwrite for a sealed write.</summary>
        bool IDevice.TryImportContainer(Container2 container, string key, out TransferState state, out uint errorCode,
            bool validate, bool overwrite)
        {
            return TransferSealedContainer(container as IContainerHolder, key, out state, out errorCode, validate, overwrite);
        }

        bool IDevice.TryExportContainer(Container2 container, string key, out TransferState state, out uint errorCode)
        {
            return StartParameterization(container as IContainerHolder, key, out state, out errorCode);
        }
    }
}
