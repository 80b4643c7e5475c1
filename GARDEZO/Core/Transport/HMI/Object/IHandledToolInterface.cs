/*
 * Offers the IToolInterfaceObject operations other than opening, without a handle argument, and
 * adds a timeout property. Because TimeoutMs is a short, it holds at most 32767 ms, about 32.8 s.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IHandledToolInterface
    {
        bool WriteProcessData(byte index, byte[] data, out byte status);

        bool ReadProcessData(byte index, byte count, out byte[] data, out byte status);

        bool ClearFaultHistory(out byte status);

        bool UpdateFaultMenu(FaultState stateMask, FaultType typeMask, out IMtReference index, out byte status);

        bool CloseToolInterface(out byte status);

        /// <summary>
        ///     Get or set the communication timeout in in milliseconds
        /// </summary>
        short TimeoutMs { get; set; }
    }
}
