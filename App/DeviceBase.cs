/*
 * Abstract device base holding the device info service, connection and logger given at
 * construction. The setters are private, so these references stay fixed for the object's lifetime;
 * none is checked for null, and the logger is exposed only to subclasses.
 */
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Device;
using GARDEZO.Core.Device.Identification;

namespace App
{
    public abstract class DeviceBase : IDevice
    {
        private ILogger _logger;
        private IDeviceInfoService _deviceInfo;
        private IDeviceConnection _connection;
        protected DeviceBase(IDeviceInfoService deviceInfo, IDeviceConnection connection, ILogger logger)
        {
            DeviceInfo = deviceInfo;
            Connection = connection;
            Logger = logger;
        }
        protected ILogger Logger
        {
            get { return _logger; }
            private set { _logger = value; }
        }
      
        public IDeviceInfoService DeviceInfo
        {
            get { return _deviceInfo; }
            private set { _deviceInfo = value; }
        }

        public IDeviceConnection Connection
        {
            get { return _connection; }
            private set { _connection = value; }
        }
    }
}
