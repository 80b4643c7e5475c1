/*
 * Gathers identification and status details of a drive and returns them as typed info items:
 * either the full list built by GetAllInfos or one string from GetInfo. Hardware identity comes
 * from DeviceControl.GetDeviceData per TypeOfDevice. Firmware interface, energy and operating-time
 * values come from the system variable object by fixed indexes. The two values shown in the
 * power-unit text come from the cached variable service through HMI index references, and
 * application details come from the application name object. Before choosing the current or
 * previous power unit and card structures, both public paths first ask DetectPowerUnitState.
 * GetInfo caches application info per id, but GetAllInfos reads it from the device afresh each
 * time.
 */
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace App
{
    /// <summary>
    /// Implementation of device info service
    /// </summary>
    public class DeviceInfoProvider : IDeviceInfoService
    {
        #region Constants / Types

        private readonly DeviceType _deviceType;
        private readonly ICachedVariableValueService _cachedVariableValueService;
        /// <summary>
        /// Source of identification structures, software package name, active application, object
        /// version and power unit state; every hardware lookup in this class goes through it.
        /// </summary>
        private readonly DeviceControl _driveInfoObject;
        /// <summary>
        /// Read by fixed index: 27 for the firmware interface, 51 for the energy counter and its
        /// unit, 24 for the operating time counter.
        /// </summary>
        private readonly ISystemVariableObject _systemVariableObject;
        /// <summary>
        /// Delivers IApplicationInfoStructure for application slots 1 to 10, or null when the slot
        /// cannot be read.
        /// </summary>
        private readonly IApplicationNameObject _applicationNameObject;
        private readonly IReferenceFactory _referenceFactory;
        private readonly ILogger _logger;
        /// <summary>
        /// Passed unchanged as the third argument of EndianBitConverter.ReadInt32 when
        /// BuildSystemSoftware reads the system software revision.
        /// </summary>
        private readonly bool _isDecimal;

        /// <summary>
        /// When the SystemSoftware WelvoviaCode equals this string, GetAllInfos reads only option
        /// slots C and B and reports them under the SlotD and SlotE keys.
        /// </summary>
        private const string _preliminarySoftwareName = "NXL";

        /// <summary>
        /// HMI index for rated voltage
        /// </summary>
        protected short RatedVoltageIndex = 563;
        /// <summary>
        /// HMI index for rated current
        /// </summary>
        protected short RatedCurrentIndex = 565;

        #endregion

        #region Public

        /// <summary>
        /// Per-instance cache for GetInfo, keyed by application slot 1 to 10. It holds only
        /// non-null results, and no shown code removes entries, so a value read once is served from
        /// here for the life of the instance.
        /// </summary>
        private Dictionary<byte, IApplicationInfoStructure> _applicationInfoCache = new Dictionary<byte, IApplicationInfoStructure>();

        /// <summary>
        /// Constructor for DeviceInfo
        /// </summary>
        public DeviceInfoProvider(
            DeviceType deviceType,
            ICachedVariableValueService cachedVariableValueService,
            DeviceControl deviceInfoObject,
            ISystemVariableObject systemVariableObject,
            IApplicationNameObject applicationInfoObject,
            IReferenceFactory referenceFactory,
            ILogger logger,
            bool isDecimal = false)
        {
            _deviceType = deviceType;
            _cachedVariableValueService = cachedVariableValueService;
            _driveInfoObject = deviceInfoObject;
            _systemVariableObject = systemVariableObject;
            _applicationNameObject = applicationInfoObject;
            _referenceFactory = referenceFactory;
            _logger = logger;
            _isDecimal = isDecimal;
        }
        /// <summary>
        /// Gets all info.
        /// </summary>
        public IList<IDeviceInfo> GetAllInfos()
        {
            // Entries are appended in a fixed order: power unit status, star adapter card, system
            // software, control unit and card, power hardware, firmware interface, package name,
            // option slots, applications, active application, energy and time counters. Any source
            // that fails to read simply leaves its entries out.
            IList<IDeviceInfo> ret = new List<IDeviceInfo>();
            FinalizeNonSpecificInfo(ref ret);
            return ret;
        }
        /// <summary>
        /// Get information of specified type
        /// </summary>
        /// <param name="type">Information type</param>
        /// <returns>Device information</returns>
        public string GetInfo(DeviceInfoType type)
        {
            // Each case reads the device on demand and returns null when the read fails. Only the
            // types listed here are supported; any other DeviceInfoType, for example
            // NX_ControlUnit, is only available through GetAllInfos.
            switch (type)
            {
                case DeviceInfoType.DriveSerialNumber:
                    IIdentificationStructure structure = null;
                    // Selects the current power unit structure when the unit is connected or was
                    // connected before, and the previous one when it is not connected. Any other
                    // state leaves structure null, so null is returned. Unlike the list path, the
                    // serial number is returned here whatever the ExtraDataRev.
                    switch (DetectPowerUnitState())
                    {
                        case PowerUnitState.PowerUnitIsConnected:
                        case PowerUnitState.PowerUnitWasConnectedPreviously:
                            structure = GetDeviceData(TypeOfDevice.PowerUnit);
                            break;
                        case PowerUnitState.PowerUnitIsNotConnected:
                            structure = GetDeviceData(TypeOfDevice.PreviousPowerUnit);
                            break;
                    }
                    if (structure == null)
                    {
                        return null;
                    }
                    return structure.SerialNumber;

                case DeviceInfoType.NX_TALSATORName:
                    {
                        string name;
                        short last_errorcode;
                        // The error code is discarded; only the boolean result decides between the
                        // name and null.
                        if (!_driveInfoObject.GetSoftwarePackageName(out name, out last_errorcode))
                        {
                            return null;
                        }
                        return name;
                    }
                case DeviceInfoType.NX_Application_CurrentApplication:
                    {
                        byte id;
                        byte address;
                        short last_errorcode;

                        // Only the application id is returned; the address output is ignored.
                        if (!_driveInfoObject.GetActiveApplication(out id, out address,out last_errorcode))
                        {
                            return null;
                        }
                        // The byte is formatted as a plain decimal number, for example 3 gives
                        // "3".
                        return id.ToString();
                    }
                // Slots 1 to 10 map directly to the byte passed on, and the result is served from
                // the application info cache after the first successful read.
                case DeviceInfoType.NX_Application1_Id:
                    return GetApplicationId(1);
                case DeviceInfoType.NX_Application2_Id:
                    return GetApplicationId(2);
                case DeviceInfoType.NX_Application3_Id:
                    return GetApplicationId(3);
                case DeviceInfoType.NX_Application4_Id:
                    return GetApplicationId(4);
                case DeviceInfoType.NX_Application5_Id:
                    return GetApplicationId(5);
                case DeviceInfoType.NX_Application6_Id:
                    return GetApplicationId(6);
                case DeviceInfoType.NX_Application7_Id:
                    return GetApplicationId(7);
                case DeviceInfoType.NX_Application8_Id:
                    return GetApplicationId(8);
                case DeviceInfoType.NX_Application9_Id:
                    return GetApplicationId(9);
                case DeviceInfoType.NX_Application10_Id:
                    return GetApplicationId(10);
                // Parameter revision is returned with the default ToString, while the application
                // revision below uses two decimals.
                case DeviceInfoType.NX_Application1_ParameterRevision:
                    return GetApplicationParameterRevision(1);
                case DeviceInfoType.NX_Application2_ParameterRevision:
                    return GetApplicationParameterRevision(2);
                case DeviceInfoType.NX_Application3_ParameterRevision:
                    return GetApplicationParameterRevision(3);
                case DeviceInfoType.NX_Application4_ParameterRevision:
                    return GetApplicationParameterRevision(4);
                case DeviceInfoType.NX_Application5_ParameterRevision:
                    return GetApplicationParameterRevision(5);
                case DeviceInfoType.NX_Application6_ParameterRevision:
                    return GetApplicationParameterRevision(6);
                case DeviceInfoType.NX_Application7_ParameterRevision:
                    return GetApplicationParameterRevision(7);
                case DeviceInfoType.NX_Application8_ParameterRevision:
                    return GetApplicationParameterRevision(8);
                case DeviceInfoType.NX_Application9_ParameterRevision:
                    return GetApplicationParameterRevision(9);
                case DeviceInfoType.NX_Application10_ParameterRevision:
                    return GetApplicationParameterRevision(10);
                // Formatted with "F2" under the current culture, so 1.5 becomes "1.50", or "1,50"
                // under a comma-decimal culture.
                case DeviceInfoType.NX_Application1_ApplicationRevision:
                    return GetApplicationRevision(1);
                case DeviceInfoType.NX_Application2_ApplicationRevision:
                    return GetApplicationRevision(2);
                case DeviceInfoType.NX_Application3_ApplicationRevision:
                    return GetApplicationRevision(3);
                case DeviceInfoType.NX_Application4_ApplicationRevision:
                    return GetApplicationRevision(4);
                case DeviceInfoType.NX_Application5_ApplicationRevision:
                    return GetApplicationRevision(5);
                case DeviceInfoType.NX_Application6_ApplicationRevision:
                    return GetApplicationRevision(6);
                case DeviceInfoType.NX_Application7_ApplicationRevision:
                    return GetApplicationRevision(7);
                case DeviceInfoType.NX_Application8_ApplicationRevision:
                    return GetApplicationRevision(8);
                case DeviceInfoType.NX_Application9_ApplicationRevision:
                    return GetApplicationRevision(9);
                case DeviceInfoType.NX_Application10_ApplicationRevision:
                    return GetApplicationRevision(10);
                // Same WelvoviaCode that GetAllInfos reports as DriveType and compares against the
                // preliminary software name.
                case DeviceInfoType.DriveType:
                    {
                        IIdentificationStructure ss = GetDeviceData(TypeOfDevice.SystemSoftware);
                        if (ss != null)
                        {
                            return ss.WelvoviaCode;
                        }
                        return null;
                    }
                case DeviceInfoType.NX_FirmwareInterface:
                    {
                        IVariableValue value;
                        // Index 27 holds the interface version times 100; a raw 123 is divided to
                        // 1.23 and formatted with the invariant culture as "1.23", so the decimal
                        // point never depends on locale.
                        if (_systemVariableObject.GetVariableByIndex(27, out value))
                        {
                            double fwInterface = value.ValueAsDouble / 100.0;
                            return fwInterface.ToString(CultureInfo.InvariantCulture);
                        }
                        return null;
                    }
                // Both keys are aliases for the formatted value of the energy variable at index
                // 51; the unit output is read but not used in this case.
                case DeviceInfoType.EnergyCounterValue:
                case DeviceInfoType.NX_MWhCounter:

                    {
                        IVariableValue value;
                        EnergyCounterUnit unit;

                        if (_systemVariableObject.GetEnergyVariableByIndex(51, out value, out unit))
                        {
                            return value.GetFormattedValue();
                        }
                        return null;
                    }

                case DeviceInfoType.EnergyCounterUnit:
                case DeviceInfoType.NX_MWhCounterUnit:
                    {
                        IVariableValue value;
                        EnergyCounterUnit unit;

                        // Returns the enum name of the unit reported with the energy variable; the
                        // value itself is ignored here.
                        if (_systemVariableObject.GetEnergyVariableByIndex(51, out value, out unit))
                        {
                            return unit.ToString();
                        }
                        return null;
                    }
                default:
                    // Thrown rather than returning null, so callers must ask only for the types
                    // handled above.
                    throw new NotImplementedException(string.Format("No implementation for info type {0}", type));
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Resolve application information structure from cache or from device
        /// </summary>
        /// <param name="appId">Application id</param>
        /// <returns>Application information structure</returns>
        private IApplicationInfoStructure ResolveApplicationInfo(byte appId)
        {
            // A cache hit returns without touching the device. Misses go to ReadApplicationInfo,
            // and only a non-null result is stored, so an unreadable slot is retried on every
            // call.
            if (_applicationInfoCache.ContainsKey(appId))
            {
                return _applicationInfoCache[appId];
            }
            IApplicationInfoStructure ret = _applicationNameObject.ReadApplicationInfo(appId);
            if (ret != null)
            {
                _applicationInfoCache[appId] = ret;
                return ret;
            }
            return null;
        }
        /// <summary>
        /// Get application id
        /// </summary>
        /// <param name="appId">Application id</param>
        /// <returns>Application id</returns>
        private string GetApplicationId(byte appId)
        {
            // Returns null when the slot cannot be resolved; otherwise the Id as stored in the
            // structure.
            IApplicationInfoStructure info = ResolveApplicationInfo(appId);
            if (info != null)
            {
                return info.Id;
            }
            return null;
        }
        /// <summary>
        /// Get application application revision
        /// </summary>
        /// <param name="appId">Application id</param>
        /// <returns>Application revision in string</returns>
        private string GetApplicationRevision(byte appId)
        {
            IApplicationInfoStructure info = ResolveApplicationInfo(appId);
            if (info != null)
            {
                // "F2" yields exactly two decimals under the current culture, for example 2.0
                // gives "2.00".
                return info.Application_Revision.ToString("F2");
            }
            return null;
        }
        /// <summary>
        /// Get application parameter revision
        /// </summary>
        /// <param name="appId">Application id</param>
        /// <returns>Application parameter revision in string</returns>
        private string GetApplicationParameterRevision(byte appId)
        {
            IApplicationInfoStructure info = ResolveApplicationInfo(appId);
            if (info != null)
            {
                return info.Parameter_Revision.ToString();
            }
            return null;
        }
        /// <summary>
        /// Finalizes non specific info to given list.
        /// </summary>
        /// <param name="infolist"></param>
        private void FinalizeNonSpecificInfo(ref IList<IDeviceInfo> infolist)
        {
            int sboottotal;
            int sappltotal;
            byte appladr;

            // The state is read once and reused both for the status entry and to pick current or
            // previous power hardware below, so the two stay consistent within one call.
            PowerUnitState pus = DetectPowerUnitState();

            // The status is reported by its enum name.
            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerUnitStatus, pus.ToString()));

            // Whether a star adapter card is present decides the layout below: its absence selects
            // the single power unit path, its presence the two power unit path. tmpDev is reused
            // later for the adapter unit.
            IIdentificationStructure tmpDev = GetDeviceData(TypeOfDevice.StarAdapterCard);
            if (tmpDev != null)
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarAdapterCardSerialNumber, tmpDev.SerialNumber));
            }

            IIdentificationStructure SystemSoftware = GetDeviceData(TypeOfDevice.SystemSoftware);
            // Remains null when no system software structure is found; null never equals the
            // preliminary software name, so the full slot A to E listing is then used.
            String drivetype = null;
            if (SystemSoftware != null)
            {
                drivetype = SystemSoftware.WelvoviaCode;
                // Production code
                infolist.Add(new DeviceInfoItem(DeviceInfoType.DriveType, drivetype));
                // System software firmware version and production date
                infolist.Add(BuildSystemSoftware(SystemSoftware));
            }
           
            // Control unit entries are added only when its structure can be read; the control card
            // is looked up independently.
            IIdentificationStructure structure = GetDeviceData(TypeOfDevice.ControlUnit);
            if (structure != null)
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_ControlUnit, structure.WelvoviaCode));
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_ControlUnitSerialNumber, structure.SerialNumber));
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_ControlUnitTestDate, structure.TestDate));
            }
            structure = GetDeviceData(TypeOfDevice.ControlCard);
            if (structure != null)
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_ControlCardSerialNumber, structure.SerialNumber));
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_ControlCardTestDate, structure.TestDate));
            }
            // Both values fall back to 0 when the HMI read fails and are shown only in the single
            // power unit text; the star path reads them without using them.
            sappltotal = GetHMIIntVariable(RatedVoltageIndex);
            sboottotal = GetHMIIntVariable(RatedCurrentIndex);

            // Single power unit path: the current or previous unit and card are chosen by the
            // power unit state, just as in GetInfo.
            if (tmpDev == null)
            {
                // Normal->StarPower switch
                IIdentificationStructure pubs = null;
                IIdentificationStructure pbbs = null;

                // A state other than the three listed leaves both structures null, so no power
                // unit or power card entries are added.
                switch (pus)
                {
                    case PowerUnitState.PowerUnitIsConnected:
                    case PowerUnitState.PowerUnitWasConnectedPreviously:
                        pubs = GetDeviceData(TypeOfDevice.PowerUnit);
                        pbbs = GetDeviceData(TypeOfDevice.PowerCard);
                        break;
                    case PowerUnitState.PowerUnitIsNotConnected:
                        // Chace found
                        pubs = GetDeviceData(TypeOfDevice.PreviousPowerUnit);
                        pbbs = GetDeviceData(TypeOfDevice.PreviousPowerCard);
                        break;
                }

                if (pubs != null)
                {
                    // ExtraDataRev is reported as is and also decides below where the serial
                    // numbers come from.
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.DriveRevision, pubs.ExtraDataRev.ToString()));

                    // From revision 7 on, SerialNumber is reported as the drive serial number and
                    // the power unit serial comes from ExtraData; below 7, SerialNumber is the
                    // power unit serial and no DriveSerialNumber entry is added.
                    if (pubs.ExtraDataRev >= 7)
                    {
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.DriveSerialNumber, pubs.SerialNumber));
                        // Reads a C-style string from ExtraData with arguments 15 and 20, so
                        // ExtraData must be long enough to cover that region.
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerUnitSerialNumber, EndianBitConverter.ReadCString(pubs.ExtraData, 15, 20)));
                    }
                    else
                    {
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerUnitSerialNumber, pubs.SerialNumber));
                    }
                    // With WelvoviaCode "X", sappltotal 400 and sboottotal 16 the text is "X -
                    // 400/16 V".
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerUnit, String.Format("{0} - {1}/{2} V", pubs.WelvoviaCode, sappltotal, sboottotal)));

                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerUnitTestDate, pubs.TestDate));
                    // The low two bits of ExtraData[2] decide the flags: 0 gives no DC bus and no
                    // BRC, 1 gives DC bus only, 3 gives both. The value 2 matches no case, so
                    // neither entry is added.
                    switch (pubs.ExtraData[2] & 0x3)
                    {
                        case 0:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasDCBus, false.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasBRC, false.ToString()));
                            break;
                        case 1:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasBRC, false.ToString()));
                            break;
                        case 3:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_HasBRC, true.ToString()));
                            break;
                    }
                    // In this path the power card is reported only when the power unit was found
                    // as well.
                    if (pbbs != null)
                    {
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerCardSerialNumber, pbbs.SerialNumber));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PowerCardTestDate, pbbs.TestDate));
                    }
                }
            }
            else
            {
                // Star path: tmpDev now holds the adapter unit instead of the adapter card, and
                // its three entries are added only if it can be read.
                tmpDev = GetDeviceData(TypeOfDevice.StarAdapterUnit);
                if (tmpDev != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarAdapterUnit, tmpDev.WelvoviaCode));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarAdapterUnitSerialNumber, tmpDev.SerialNumber));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarAdapterUnitTestDate, tmpDev.TestDate));
                }

                // Two power units and two power cards are read as separate pairs, current or
                // previous by power unit state. Each of the four is reported on its own, so a
                // missing unit does not hide its card.
                IIdentificationStructure pubs1 = null;
                IIdentificationStructure pbbs1 = null;
                IIdentificationStructure pubs2 = null;
                IIdentificationStructure pbbs2 = null;

                // Two power units and and two power cards
                switch (pus)
                {
                    case PowerUnitState.PowerUnitIsConnected:
                    case PowerUnitState.PowerUnitWasConnectedPreviously:
                        pubs1 = GetDeviceData(TypeOfDevice.StarPowerUnit1);
                        pbbs1 = GetDeviceData(TypeOfDevice.StarPowerCard1);
                        pubs2 = GetDeviceData(TypeOfDevice.StarPowerUnit2);
                        pbbs2 = GetDeviceData(TypeOfDevice.StarPowerCard2);
                        break;
                    case PowerUnitState.PowerUnitIsNotConnected:
                        // Chace found
                        pubs1 = GetDeviceData(TypeOfDevice.PreviousStarPowerUnit1);
                        pbbs1 = GetDeviceData(TypeOfDevice.PreviousStarPowerCard1);
                        pubs2 = GetDeviceData(TypeOfDevice.PreviousStarPowerUnit2);
                        pbbs2 = GetDeviceData(TypeOfDevice.PreviousStarPowerCard2);
                        break;
                }

                // Same bit decoding of ExtraData[2] as the single unit path, written to the PU1
                // keys; a value of 2 adds no flag entries.
                if (pubs1 != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit1, pubs1.WelvoviaCode));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit1SerialNumber, pubs1.SerialNumber));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit1TestDate, pubs1.TestDate));
                    switch (pubs1.ExtraData[2] & 0x3)
                    {
                        case 0:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasDCBus, false.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasBRC, false.ToString()));
                            break;
                        case 1:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasBRC, false.ToString()));
                            break;
                        case 3:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU1HasBRC, true.ToString()));
                            break;
                    }
                }

                // Unlike the single unit path, this card is reported even when power unit 1 is
                // missing.
                if (pbbs1 != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerCard1SerialNumber, pbbs1.SerialNumber));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerCard1TestDate, pbbs1.TestDate));
                }

                // Second unit uses the same decoding, written to the PU2 keys.
                if (pubs2 != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit2, pubs2.WelvoviaCode));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit2SerialNumber, pubs2.SerialNumber));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerUnit2TestDate, pubs2.TestDate));
                    switch (pubs2.ExtraData[2] & 0x3)
                    {
                        case 0:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasDCBus, false.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasBRC, false.ToString()));
                            break;
                        case 1:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasBRC, false.ToString()));
                            break;
                        case 3:
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasDCBus, true.ToString()));
                            infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_PU2HasBRC, true.ToString()));
                            break;
                    }
                }

                if (pbbs2 != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerCard2SerialNumber, pbbs2.SerialNumber));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_StarPowerCard2TestDate, pbbs2.TestDate));
                }
            }

            IVariableValue dcv;
            double tt;
            // Same index 27 read and division by 100 as GetInfo, so both paths report an identical
            // string.
            if (_systemVariableObject.GetVariableByIndex(27, out dcv))
            {
                tt = dcv.ValueAsDouble / 100.0;
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_FirmwareInterface, tt.ToString(CultureInfo.InvariantCulture)));
            }

            // last_errorcode is reused later by the active application query; its value is never
            // inspected.
            string talsatorName;
            short last_errorcode;
            if (_driveInfoObject.GetSoftwarePackageName(out talsatorName, out last_errorcode))
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_TALSATORName, talsatorName));
            }

            IIdentificationStructure slot;
            // Slots are read and formatted the same way in both branches; only which slots are
            // read and which keys they land under differ.
            if (drivetype != _preliminarySoftwareName)
            {
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotA);
                if (slot != null)
                {
                    // Text layout: WelvoviaCode, " - ", VB_id, "/", VB_rev cast to char so it
                    // prints as a character, two spaces, then VS_id "/" VS_rev.
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotA, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotASerialNumber, slot.SerialNumber));
                }
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotB);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotB, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotBSerialNumber, slot.SerialNumber));
                }
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotC);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotC, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotCSerialNumber, slot.SerialNumber));
                }
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotD);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotD, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotDSerialNumber, slot.SerialNumber));
                }
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotE);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotE, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotESerialNumber, slot.SerialNumber));
                }
            }
            else
            {
                // In the preliminary software layout, physical slot C is reported under the SlotD
                // keys.
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotC);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotD, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotDSerialNumber, slot.SerialNumber));
                }

                // Physical slot B is reported under the SlotE keys; slots A, D and E are not read
                // in this branch.
                slot = GetDeviceData(TypeOfDevice.OptionCardSlotB);
                if (slot != null)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotE, String.Format("{0} - {1}/{2:X}  {3}/{4}", slot.WelvoviaCode, slot.VB_id, (char)slot.VB_rev, slot.VS_id, slot.VS_rev)));
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_SlotESerialNumber, slot.SerialNumber));
                }
            }

            byte idx;
            // idx is a byte running 1 to 10, matching the per-slot DeviceInfoType cases below.
            for (idx = 1; idx <= 10; idx++)
            {
                // Reads the device directly and bypasses _applicationInfoCache, so this list
                // always reflects the current device contents and does not fill the cache.
                IApplicationInfoStructure info = _applicationNameObject.ReadApplicationInfo(idx);
                if (info == null)
                {
                    // Stops at the first unreadable slot: if slot 3 returns null, slots 4 to 10
                    // are not read even if they exist.
                    break;
                }
                // Each slot adds five entries. The FwVars text is the version, " : ", then the
                // revision as two hex digits, so version 4 with revision 10 gives "4 : 0A".
                // Application revision uses "F2" and parameter revision the default format, as in
                // GetInfo.
                switch (idx)
                {
                    case 1:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application1_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application1_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application1_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application1_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application1_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 2:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application2_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application2_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application2_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application2_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application2_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 3:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application3_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application3_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application3_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application3_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application3_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 4:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application4_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application4_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application4_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application4_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application4_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 5:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application5_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application5_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application5_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application5_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application5_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 6:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application6_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application6_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application6_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application6_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application6_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 7:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application7_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application7_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application7_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application7_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application7_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 8:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application8_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application8_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application8_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application8_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application8_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 9:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application9_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application9_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application9_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application9_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application9_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    case 10:
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application10_Application_Name, info.Name));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application10_Id, info.Id));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application10_ApplicationRevision, info.Application_Revision.ToString("F2")));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application10_ParameterRevision, info.Parameter_Revision.ToString()));
                        infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application10_FwVarsRevision, String.Format("{0} : {1}", info.FwVars_Version, info.FwVars_Revision.ToString("X2"))));
                        break;
                    // Unreachable while the loop bound stays at 10.
                    default:
                        // Skip
                        break;
                }
            }

            byte appid;
            // Only the application id is reported; the address lands in appladr and is not used
            // further.
            if (_driveInfoObject.GetActiveApplication(out appid, out appladr,out last_errorcode))
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_Application_CurrentApplication, appid.ToString()));
            }

            IVariableValue energy;
            EnergyCounterUnit unit;
            // Value and unit come from one read, so both entries are added together or not at all;
            // only the NX_MWh keys are used, not the EnergyCounter aliases.
            if (_systemVariableObject.GetEnergyVariableByIndex(51, out energy, out unit))
            {
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_MWhCounter, energy.GetFormattedValue()));
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_MWhCounterUnit, unit.ToString()));
            }
            ITimeCounterVariable tc;
            if (_systemVariableObject.GetCounterVariableByIndex(24, out tc))
            {
                // Years are shown only when non-zero: 2 years 10 days gives "2y 10d", 0 years 45
                // days gives "45d".
                if (tc.Years != 0)
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_OPDayCounter, String.Format("{0}y {1}d", tc.Years, tc.Days)));
                }
                else
                {
                    infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_OPDayCounter, String.Format("{0}d", tc.Days)));
                }
                // Each time part is zero-padded to two digits with "D2", so 5, 3 and 9 give
                // "05:03:09".
                infolist.Add(new DeviceInfoItem(DeviceInfoType.NX_OPTimeCounter, String.Format("{0}:{1}:{2}", tc.Hours.ToString("D2"), tc.Minutes.ToString("D2"), tc.Seconds.ToString("D2"))));
            }
        }
        /// <summary>
        /// Detect power unit state
        /// </summary>
        /// <returns>Power unit state</returns>
        private PowerUnitState DetectPowerUnitState()
        {
            // Defaults to connected, so an object version of 0 is treated as a connected power
            // unit and GetPowerUnitState is not called.
            PowerUnitState pus = PowerUnitState.PowerUnitIsConnected;
            byte version;
            short last_errorcode;
            // The return value is ignored; only the version written to the out parameter decides
            // whether the state is queried.
            _driveInfoObject.GetVersion(out version, out last_errorcode);
            if (version >= 1)
            {
                pus = _driveInfoObject.GetPowerUnitState();
            }
            return pus;
        }
        /// <summary>
        /// Get HMI int variable
        /// </summary>
        /// <param name="id">Variable id</param>
        /// <returns>Variable valuel</returns>
        private int GetHMIIntVariable(short id)
        {
            // Reads through the cached variable service using an HMI index reference, not the
            // system variable object used elsewhere.
            IServiceReturn<IVariableValue> result = _cachedVariableValueService.GetVariableValue(_referenceFactory.CreateHmiIndexReference(id, false));
            // Any failed read yields 0, so the power unit text shows 0 rather than being left out.
            if (!result.Ok)
            {
                return 0;
            }
            else
            {
                // The cast truncates toward zero, so 399.7 becomes 399.
                return (int)result.Value.ValueAsDouble;
            }
        }
        /// <summary>
        /// Get device data
        /// </summary>
        /// <param name="container">System software container</param>
        /// <returns>Identification structure</returns>
        private IIdentificationStructure GetDeviceData(TypeOfDevice container)
        {
            IIdentificationStructure structure;
            short id;
            // Both a false result and the error code collapse to null; callers treat null as the
            // device being absent.
            if (!_driveInfoObject.GetDeviceData(container, out structure, out id))
            {
                return null;
            }
            return structure;
        }
        /// <summary>
        /// Build system software device info
        /// </summary>
        /// <param name="ss">System software structure</param>
        /// <returns>System software stirng</returns>
        private IDeviceInfo BuildSystemSoftware(IIdentificationStructure ss)
        {
            // A null structure still produces an NX_SystemSoftware item, with a null value.
            if (ss == null)
            {
                return new DeviceInfoItem(DeviceInfoType.NX_SystemSoftware, null);
            }
            // The revision is an int read from ExtraData at offset 2, with _isDecimal passed as
            // the third argument.
            int rev = EndianBitConverter.ReadInt32(ss.ExtraData, 2, _isDecimal);
            // TestDate needs at least four characters or Insert throws. The dot at index 4 goes in
            // first so index 2 still points at the original text: "abcdef" becomes "abcd.ef", then
            // "ab.cd.ef".
            string date = ss.TestDate.Insert(4, ".").Insert(2, ".");
            // With VS_id 5, VS_rev 26, rev 300 and date "ab.cd.ef" the text is "5 1A/300
            // ab.cd.ef".
            return new DeviceInfoItem(DeviceInfoType.NX_SystemSoftware,
                String.Format("{0} {1}/{2} {3}",
                    ss.VS_id,
                    ss.VS_rev.ToString("X2"),
                    rev,
                    date
                    )
            );
        }
        #endregion
    }
}
