/*
 * Reads a drive's identification values through an IVariableValueService and returns them as
 * strings. GetAllInfos walks the fixed list of four info types in order and passes each one to
 * GetInfo, wrapping every answer in a DeviceInfoItem. GetInfo maps a type to one of two fixed
 * variable requests, reads it and formats the value, except for the energy counter unit, which is
 * a constant.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Variable;

namespace App
{
    /// <summary>
    /// Identification service for MM2.
    /// </summary>
    public class DeviceInfoService2 : IDeviceInfoService
    {
        private IVariableValueService variableValueService;

        // information types
        private readonly List<DeviceInfoType> infoTypeList = new List<DeviceInfoType> 
        {
            DeviceInfoType.DriveSerialNumber,
            DeviceInfoType.DriveName,
            DeviceInfoType.EnergyCounterValue,
            DeviceInfoType.EnergyCounterUnit
        };

        /// <summary>
        /// Fixed DDCP read requests: the first serves both the drive serial number and the drive
        /// name, and the second serves the energy counter value.
        /// </summary>
        readonly VariableRequest descriptorDriveProp = new DdcpVariableRequest(0x061B, 0, 0x09, "", 0);
        readonly VariableRequest descriptorEnergyCounter = new DdcpVariableRequest(0x05DE, 0, 0x07, "", 0);

        /// <summary>
        /// Ctor.
        /// </summary>
        public DeviceInfoService2(IVariableValueService variableValueService)
        {
            this.variableValueService = variableValueService;
        }

        /// <summary>
        /// Gets all device information of the drive.
        /// </summary>
        /// <returns>Device information as a list.</returns>
        public virtual IList<IDeviceInfo> GetAllInfos()
        {
            var idList = new List<IDeviceInfo>();
            foreach (var type in infoTypeList)
            {
                // Each type gets an entry even when GetInfo returns null, so the list has one item
                // per element of infoTypeList, in the same order.
                idList.Add(new DeviceInfoItem(type, GetInfo(type)));
            }

            return idList;
        }

        /// <summary>
        /// Gets a specific information about a device.
        /// </summary>
        /// <param name="di">Type of the requested information.</param>
        /// <returns>Idenifier as string provided by the identification service.</returns>
        public virtual string GetInfo(DeviceInfoType di)
        {
            IServiceReturn<IVariableValue> retVal = null;
            switch (di)
            {
                case DeviceInfoType.DriveSerialNumber:
                case DeviceInfoType.DriveName:
                    retVal = VariableRequest.ReadValue(variableValueService, descriptorDriveProp);
                    break;
                case DeviceInfoType.EnergyCounterValue:
                    retVal = VariableRequest.ReadValue(variableValueService, descriptorEnergyCounter);
                    break;
                case DeviceInfoType.EnergyCounterUnit:
                    // Answered without any device read.
                    return "kWh";
            }

            // A null result from an unhandled type or a failed read (Ok false) ends with null. A
            // successful read is formatted with no formatter.
            if (retVal != null && retVal.Ok)
            {
                return retVal.Value.GetFormattedValue(null);
            }

            return null;
        }
    }
}
