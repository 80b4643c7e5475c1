/*
 * Contract for discovering devices, optionally filtered by media types. The timeout parameter
 * defaults to 0 when omitted.
 */
namespace App
{
    using GARDEZO.Core.Device.Identification;
    using System.Collections.Generic;

    public interface IDeviceFinder
    {
        IList<IDiscoveryResult> FindDevices(int timeout = 0, params MediaType[] mediaTypes);
        IList<IDiscoveryResult> FindDevicesByMedia(params MediaType[] mediaTypes);
    }
}
