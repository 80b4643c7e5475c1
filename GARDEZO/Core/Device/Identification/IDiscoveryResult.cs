using GARDEZO.Core.Common.Identification;

namespace GARDEZO.Core.Device.Identification
{
    public enum MediaType
    {
        Serial,
        Ethernet,
        CAN,
        Usb,
        DISK,

        // Other names the safety side (004) uses: a COM port is a serial link.
        USB = Usb,
        COM = Serial
    }

    /// <summary>
    /// One entry per device found; Name, SerialNumber and DeviceType identify the device, the other
    /// members its link.
    /// </summary>
    public interface IDiscoveryResult
    {
        bool MediaInUse { get; } /* already in use by another application */
        string Name { get; }
        string SerialNumber { get; }
        DeviceType DeviceType { get; }
        MediaType MediaType { get; }
        string DataLinkIdentification { get; }
        string ConnectionString { get; }
    }
}
