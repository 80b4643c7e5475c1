namespace GARDEZO.Core.Transport.Common.Update
{
    /// <summary>
    /// Reports how far a firmware update has come: done of total steps in a phase.
    /// </summary>
    public delegate void FirmwareUpdateProgress(FirmwareUpdatePhase phase, int done, int total);

    /// <summary>
    /// Phases of a firmware update.
    /// </summary>
    public enum FirmwareUpdatePhase
    {
        NxLoader,
        NxErasePool,
        NxFirmware,
        NxPostUpdate,
        V100Package,
        V100Rule,
        V100File
    }
}
