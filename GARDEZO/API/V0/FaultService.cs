using System.Collections.Generic;
using GARDEZO.API.Common.Mapping;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Drive.Fault;

namespace GARDEZO.API.V0
{
    /// <summary>
    ///     Supplies all needed methods to work with drive faults.
    /// </summary>
    public class FaultService :  MappableBase<IFaultDiagnostics>
    {
        /// <summary>
        /// Exposes the wrapped fault diagnostics under the older service name.
        /// </summary>
        public FaultService(IFaultDiagnostics original) : base(original)
        {
        }

        /// <summary>
        /// Reads active faults from device.
        /// </summary>
        /// <param name="faults">The faults to request.</param>
        /// <returns>The active fault list.</returns>
        public IServiceReturn<IList<IFaultElement>> GetFaults(Faults faults)
        {
            return OriginalObject.GetFaults(faults);
        }
    }
}
