/*
 * Updates drive firmware from a package named inside a zip archive, given either as an IArchive or
 * as a path.
 */
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Transport.Common.Update;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace GARDEZO.Core.Drive.Firmware
{
    public interface IFirmwareUpdateService
    {
        /// <summary>
        /// Both baud rates default to 115200, and progress and cancellationToken default to null.
        /// </summary>
        IServiceReturn Execute(IArchive archive, string packageName, int initialBaudRate = 115200, int baudRate = 115200, FirmwareUpdateProgress progress = null, CancellationToken cancellationToken = null);
        IServiceReturn Execute(string archivePath, string packageName, int initialBaudRate = 115200, int baudRate = 115200, FirmwareUpdateProgress progress = null, CancellationToken cancellationToken = null);
    }
}
