/*
 * OpenToolInterface yields a byte handle, and each of the other calls here takes that handle.
 * CloseToolInterface releases it. Every call reports a byte status, and UpdateFaultMenu takes
 * state and type masks and returns an IMtReference index.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IToolInterfaceObject
    {
        bool OpenToolInterface(out byte handle, out byte status);

        bool CloseToolInterface(byte handle, out byte status);

        bool WriteProcessData(byte handle, byte index, byte[] data, out byte status);

        bool ReadProcessData(byte handle, byte index, byte count, out byte[] data, out byte status);

        bool ClearFaultHistory(byte handle, out byte status);

        bool UpdateFaultMenu(byte handle, FaultState stateMask, FaultType typeMask, out IMtReference index,
            out byte status);
    }
}
