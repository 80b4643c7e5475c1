/*
 * Syncs with a target, reads its version and revision, sets the baud rate, erases a pool and loads
 * records. LoadRecord reports progress for a phase, takes a CancellationToken and returns a short
 * result.
 */
using GARDEZO.Core.Transport.Common.Update;
using GARDEZO.Core.Platform.Threading.Tasks;

namespace GARDEZO.Core.Transport.SLoad.Update
{
    public interface ISLoadFirmwareFlashService
    {
        bool Sync(int timeout);

        bool ReadTargetId(out ushort version, out ushort revision);

        bool SetBaudRate(int baudRate);

        short LoadRecord(byte[] data, FirmwareUpdateProgress progress, FirmwareUpdatePhase phase, CancellationToken cancellationToken, bool S7S8S9terminate = true);

        bool ErasePool(byte pool);
    }
}
