namespace Safe.Core
{
    /// <summary>
    /// Empty comes first and is the default value. The option board entries run in name and serial
    /// pairs for slots A to E.
    /// </summary>
    public enum DriveInfoId
    {
        Empty,
        DriveType,
        MDriveName,
        DriveSerialNumber,
        ControlSerialNumber,
        FirmwarePackageName,
        FirmwarePackageVersion,
        ApplicationName,
        ApplicationVersion,
        ApplicationRevision,
        SlotAOptionBoardName,
        SlotAOptionBoardSerial,
        SlotBOptionBoardName,
        SlotBOptionBoardSerial,
        SlotCOptionBoardName,
        SlotCOptionBoardSerial,
        SlotDOptionBoardName,
        SlotDOptionBoardSerial,
        SlotEOptionBoardName,
        SlotEOptionBoardSerial,
        Model,
        SerialNumber,
        SafetyProtocolId,
        DriveName,
        ApplicationSubVersion,
        SlotAName,
        SlotASerialNumber,
        SlotBName,
        SlotBSerialNumber,
        SlotCName,
        SlotCSerialNumber,
        SlotDName,
        SlotDSerialNumber,
        SlotEName,
        SlotESerialNumber,
    }
}
