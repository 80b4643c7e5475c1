/*
 * Reads drive faults in three shapes: a menu, fault structures or fault elements, each wrapped in
 * IServiceReturn. The Faults argument selects active faults or fault history.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Data;

namespace GARDEZO.Core.Drive.Fault
{
    public enum Faults
    {
        /// <summary>
        /// Get currently active faults
        /// </summary>
        Active,

        /// <summary>
        /// Get fault history
        /// </summary>
        History
    }

    public interface IFaultDiagnostics
    {
        IServiceReturn<IMenu> GetFaultMenu(Faults faults);
        IServiceReturn<IList<IFaultStructure>> GetFaultList(Faults faults);
        IServiceReturn<IList<IFaultElement>> GetFaults(Faults faults);
    }
}
