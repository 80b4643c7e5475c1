/*
 * Returns one history fault by number plus the count of faults, with no success flag or status.
 */
using GARDEZO.Core.Common.Fault;

namespace GARDEZO.Core.Transport.HMI.Object
{
    /// <summary>
    ///     NX_FAULT_HISTORY_DATA_OBJECT interface
    /// </summary>
    public interface IFaultHistoryDataObject
    {
        void GetHistoryFault(byte number, out byte numberOfFaults, out IFaultStructure fault);
    }
}
