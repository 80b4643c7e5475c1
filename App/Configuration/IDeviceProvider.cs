using System.Collections.Generic;

namespace App.Configuration
{
    using App.SafetyConfig;

    /// <summary>
    /// Finds and opens drives on the links of this machine.
    /// </summary>
    public interface IDeviceProvider
    {
        IDevice FindDeviceByPort(string comPortName, int baudrate, out ResultCode errorCode);

        IDevice FindDeviceByPort(string usbDriveName, out ResultCode errorCode);

        IDevice FindDeviceByPort(int iporComPortNumber, int baudrate, out ResultCode errorCode);

        void ReleaseDevice(IDevice device);

        IList<DataLinkKind> GetDataLinkKinds();

        IList<IDataLink> GetDeviceEntries(IList<DataLinkKind> deviceTypes, int baudrate);
    }
}
