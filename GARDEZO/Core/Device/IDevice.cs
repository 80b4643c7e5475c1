using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Device.Identification;

namespace GARDEZO.Core.Device
{
    /// <summary>
    /// A device reached over a connection, with its identification.
    /// </summary>
    public interface IDevice
    {
        IDeviceInfoService DeviceInfo { get; }

        IDeviceConnection Connection { get; }
    }
}
