using System.Collections.Generic;

namespace GARDEZO.Core.Device.Identification
{
    /// <summary>
    /// Members take implicit values in declaration order, so inserting or reordering one renumbers
    /// every later member, and anything that stores or exchanges these numbers would map to the
    /// wrong item.
    /// </summary>
    public enum DeviceInfoType
    {
        DriveType,
        DriveSerialNumber,
        DriveName,
        /// <summary>
        /// Counter value and unit are separate entries and both come back as strings, so a caller
        /// reads both and parses the value itself.
        /// </summary>
        EnergyCounterValue,
        EnergyCounterUnit,
        M_DeviceType,
        M_DescriptionNumber,
        M_CustomerCode,
        M_SegmentLabel,
        M_IdentificationFile,
        M_UUID,
        M_SWPackageId,
        M_SWPackageVersion,
        M_SlotCName,
        M_SlotCSerial,
        M_SlotCPackageId,
        M_SlotDName,
        M_SlotDSerial,
        M_SlotDPackageId,
        M_SlotEName,
        M_SlotESerial,
        M_SlotEPackageId,
        M_ControlBoardLabel,
        M_ControlModuleLabel,
        M_ControlProductLabel,
        M_ControlBootVersion,
        M_ControlBootID,
        M_SoftwarePackageRc,
        M_SoftwarePackageName,
        M_ApplicationName,
        M_ApplicationSoftwarePackage,
        M_ApplicationPackageID,
        M_ApplicationPackageVersion,
        M_ApplicationContactInformation,
        M_ApplicationDescription,
        /// <summary>
        /// Power module entries come in fixed blocks of four per module, numbered one to six; a
        /// seventh module needs four new members, appended at the end to keep existing values.
        /// </summary>
        M_Power1_BoardLabel,
        M_Power1_ModuleLabel,
        M_Power1_ProductLabel,
        M_Power1_SparePart,
        M_Power2_BoardLabel,
        M_Power2_ModuleLabel,
        M_Power2_ProductLabel,
        M_Power2_SparePart,
        M_Power3_BoardLabel,
        M_Power3_ModuleLabel,
        M_Power3_ProductLabel,
        M_Power3_SparePart,
        M_Power4_BoardLabel,
        M_Power4_ModuleLabel,
        M_Power4_ProductLabel,
        M_Power4_SparePart,
        M_Power5_BoardLabel,
        M_Power5_ModuleLabel,
        M_Power5_ProductLabel,
        M_Power5_SparePart,
        M_Power6_BoardLabel,
        M_Power6_ModuleLabel,
        M_Power6_ProductLabel,
        M_Power6_SparePart,
        NX_ControlUnit,
        NX_ControlUnitSerialNumber,
        NX_ControlUnitTestDate,
        NX_ControlCardSerialNumber,
        NX_ControlCardTestDate,
        NX_PowerUnitStatus,
        NX_PowerUnitExtraDataRev,
        NX_PowerUnit,
        NX_PowerUnitSerialNumber,
        NX_PowerUnitTestDate,
        NX_PowerUnitBrakeChopper,
        NX_PowerUnitBrakeResistor,
        NX_PowerCardSerialNumber,
        NX_PowerCardTestDate,
        NX_SystemSoftware,
        NX_FirmwareInterface,
        NX_TALSATORName,
        NX_SlotA,
        NX_SlotASerialNumber,
        NX_SlotB,
        NX_SlotBSerialNumber,
        NX_SlotC,
        NX_SlotCSerialNumber,
        NX_SlotD,
        NX_SlotDSerialNumber,
        NX_SlotE,
        NX_SlotESerialNumber,
        /// <summary>
        /// Application entries repeat five fields for applications one through ten; a further
        /// application needs five new members.
        /// </summary>
        NX_Application1_Application_Name,
        NX_Application1_Id,
        NX_Application1_ApplicationRevision,
        NX_Application1_ParameterRevision,
        NX_Application1_FwVarsVersion,
        NX_Application2_Application_Name,
        NX_Application2_Id,
        NX_Application2_ApplicationRevision,
        NX_Application2_ParameterRevision,
        NX_Application2_FwVarsVersion,
        NX_Application3_Application_Name,
        NX_Application3_Id,
        NX_Application3_ApplicationRevision,
        NX_Application3_ParameterRevision,
        NX_Application3_FwVarsVersion,
        NX_Application4_Application_Name,
        NX_Application4_Id,
        NX_Application4_ApplicationRevision,
        NX_Application4_ParameterRevision,
        NX_Application4_FwVarsVersion,
        NX_Application5_Application_Name,
        NX_Application5_Id,
        NX_Application5_ApplicationRevision,
        NX_Application5_ParameterRevision,
        NX_Application5_FwVarsVersion,
        NX_Application6_Application_Name,
        NX_Application6_Id,
        NX_Application6_ApplicationRevision,
        NX_Application6_ParameterRevision,
        NX_Application6_FwVarsVersion,
        NX_Application7_Application_Name,
        NX_Application7_Id,
        NX_Application7_ApplicationRevision,
        NX_Application7_ParameterRevision,
        NX_Application7_FwVarsVersion,
        NX_Application8_Application_Name,
        NX_Application8_Id,
        NX_Application8_ApplicationRevision,
        NX_Application8_ParameterRevision,
        NX_Application8_FwVarsVersion,
        NX_Application9_Application_Name,
        NX_Application9_Id,
        NX_Application9_ApplicationRevision,
        NX_Application9_ParameterRevision,
        NX_Application9_FwVarsVersion,
        NX_Application10_Application_Name,
        NX_Application10_Id,
        NX_Application10_ApplicationRevision,
        NX_Application10_ParameterRevision,
        NX_Application10_FwVarsVersion,
        NX_Application_CurrentApplication,
        NX_MWhCounter,
        NX_MWhCounterUnit,
        NX_OPDayCounter,
        NX_OPHourCounter,
        NX_StarAdapterUnit,
        NX_StarAdapterUnitSerialNumber,
        NX_StarAdapterUnitTestDate,
        NX_StarAdapterCardSerialNumber,
        /// <summary>
        /// Star power unit entries come in two blocks of seven, numbered one and two.
        /// </summary>
        NX_StarPowerUnit1,
        NX_StarPowerUnit1SerialNumber,
        NX_StarPowerUnit1TestDate,
        NX_StarPowerUnit1BrakeResistor,
        NX_StarPowerUnit1BrakeChopper,
        NX_StarPowerCard1SerialNumber,
        NX_StarPowerCard1TestDate,
        NX_StarPowerUnit2,
        NX_StarPowerUnit2SerialNumber,
        NX_StarPowerUnit2TestDate,
        NX_StarPowerUnit2BrakeResistor,
        NX_StarPowerUnit2BrakeChopper,
        NX_StarPowerCard2SerialNumber,
        NX_StarPowerCard2TestDate,
        VLT_StatusLine1,
        VLT_StatusLine2,
        VLT_StatusLine3,
        VLT_AlarmLine,
        DriveRevision,
        NX_Application1_FwVarsRevision,
        NX_Application2_FwVarsRevision,
        NX_Application3_FwVarsRevision,
        NX_Application4_FwVarsRevision,
        NX_Application5_FwVarsRevision,
        NX_Application6_FwVarsRevision,
        NX_Application7_FwVarsRevision,
        NX_Application8_FwVarsRevision,
        NX_Application9_FwVarsRevision,
        NX_Application10_FwVarsRevision,
        NX_HasBRC,
        NX_HasDCBus,
        NX_OPTimeCounter,
        NX_PU1HasBRC,
        NX_PU1HasDCBus,
        NX_PU2HasBRC,
        NX_PU2HasDCBus
    }

    /// <summary>
    /// Pairs an info type with its value as text; numeric items such as counters also arrive as
    /// strings.
    /// </summary>
    public interface IDeviceInfo
    {
        DeviceInfoType Type { get; }
        string Value { get; }
    }

    public interface IDeviceInfoService
    {
        /// <summary>
        /// Returns type and value pairs, so one call covers every item instead of one GetInfo call
        /// per DeviceInfoType.
        /// </summary>
        IList<IDeviceInfo> GetAllInfos();
        string GetInfo(DeviceInfoType type);
    }
}
