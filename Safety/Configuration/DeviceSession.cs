/*
 * Holds at most one open device from an IDeviceProvider. Each Connect overload first releases the
 * current device, then stores whatever the matching OpenDevice returns and reports whether it is
 * non-null. The provider's status is passed out unchanged.
 */
using ConnectionStatus = App.Configuration.ResultCode;

namespace Safety.Configuration
{
    public class DeviceSession : DeviceSessionBase
    {
        private readonly IDeviceProvider provider;
        private DeviceHandle device;

        public DeviceSession(
            IDeviceProvider deviceProvider)
        {
            provider = deviceProvider;
        }

        public DeviceHandle Device
        {
            get { return device; }
        }

        /// <summary>
        /// Hands the current device, which may be null, to the provider and then clears it. Device
        /// reads null until the next successful Connect.
        /// </summary>
        public void Release()
        {
            provider.ReleaseDevice(device);
            device = null;
        }

        public bool Connect(
            string ipAddress,
            int port,
            out ConnectionStatus status)
        {
            // Releasing first means a failed connect leaves the session empty rather than holding
            // on to the earlier device.
            Release();
            device = provider.OpenDevice
                (ipAddress, port,
                    out status);
            if (device != null)
            {
                return true;
            }
            return false;
        }

        public bool Connect(string address,
            out ConnectionStatus status)
        {
            Release();
            device = provider.OpenDevice
                (address,
                    out status);
            if (device != null)
            {
                return true;
            }
            return false;
        }

        public bool Connect(int nodeAddress,
            int port,
            out ConnectionStatus status)
        {
            Release();
            device = provider.OpenDevice
                (
                    nodeAddress,
                    port,
                    out status);
            if (device != null)
            {
                return true;
            }
            return false;
        }
    }
}
