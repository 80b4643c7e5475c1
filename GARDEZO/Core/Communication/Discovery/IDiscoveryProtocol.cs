using System;

namespace GARDEZO.Core.Communication.Discovery
{
    /// <summary>
    /// Called once for each device found during a scan.
    /// </summary>
    public delegate void DeviceFound(DiscoveredDevice device);

    /// <summary>
    /// Inteface for a protocol which enables discovery of devices.
    /// </summary>
    public interface IDiscoveryProtocol : IDisposable
    {
        /// <summary>
        /// Scan for devices.
        /// Run the scan async!
        /// </summary>
        void Scan(DeviceFound deviceFoundCallback);
    }
}
