/*
 * Firmware package contents: a boot version and named loader and firmware images as raw bytes.
 */
namespace GARDEZO.Core.Drive.Firmware
{
    public interface IFirmware
    {
        short BootVersion { get; }
        string LoaderName { get; }
        byte[] Loader { get; }
        string FirmwareName { get; }
        byte[] Firmware { get; }
    }
}
