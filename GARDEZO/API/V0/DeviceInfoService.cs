using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Device.Identification;


namespace GARDEZO.API.V0
{
    /// <summary>
    ///     Used to obtain information about the remote device.
    /// </summary>
    public class DeviceInfoService : MappableBase<IDeviceInfoService>
    {
        /// <summary>
        /// Every call forwards to the wrapped service; this class adds no caching or filtering.
        /// </summary>
        public DeviceInfoService(IDeviceInfoService original) : base(original)
        {
        }

        /// <summary>
        /// Gets all supported information items.
        ///
        /// Each information can be addressed via type in function GetInfo.
        ///
        /// </summary>
        /// <returns>A list of all information items.</returns>
        public IList<IDeviceInfo> GetAllInfos()
        {
            // The list is returned as the wrapped service gives it, so callers may receive its own
            // instance.
            return OriginalObject.GetAllInfos();
        }

        /// <summary>
        /// Generic search for a specific information.
        ///
        /// This function can be used to search locally for all supported device information items.
        ///
        /// <see cref="GetAllInfos"/>
        ///
        /// </summary>
        /// <param name="type">The information item to search for.</param>
        /// <returns>The appropriate value of the information.</returns>
        public string GetInfo(DeviceInfoType type)
        {
            return OriginalObject.GetInfo(type);
        }
    }
}
