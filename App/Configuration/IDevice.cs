using System.Collections.Generic;

namespace App.Configuration
{
    using App.SafetyConfig;
    using TransferState = Safe.Core.Container.Manager.ContainerError;

    /// <summary>
    /// A drive opened through a device provider: its container, faults, log, status and keys.
    /// </summary>
    public interface IDevice
    {
        string DeviceName { get; }

        bool IsOnline { get; }

        VseVersionBase NextFrame { get; }

        StatusFlags RandomFlags { get; }

        SafetyStatus StatusSnapshot { get; }

        double Speed { set; }

        void EnableSafeMode(bool active = true);

        void DisableSafeMode(bool active = false);

        bool ChangeAdminKey(string oldKey, string newKey);

        bool ChangeServiceKey(string oldKey, string newKey);

        ProjectConfig BuildConfiguration();

        bool BuildTelegrams(out IList<LogEntry> telegrams);

        bool GetFaultRecords(out IList<FaultRecord> faultRecords);

        void ClearFaultRecords();

        Container2 Container { get; }

        bool ContainerTransferProcessReady { get; }

        bool TryReadContainer(out TransferState state);

        bool TryImportContainer(Container2 container, string key, out TransferState state, out uint errorCode,
            bool validate = true, bool overwrite = false);

        bool TryExportContainer(Container2 container, string key, out TransferState state, out uint errorCode);

        bool SealContainer(out TransferState state);
    }
}
