using System.Collections.Generic;

namespace ServiceHandlers
{
    /// <summary>
    /// Which safety functions a container has selected, under the names the handlers ask by.
    /// </summary>
    public abstract class DriveCapabilities
    {
        public bool ValidateSafetyFunctions(IList<EventId> safetyFunctionIds, DriveEntry container)
        {
            return SetActiveSafetyFunctions(safetyFunctionIds, container);
        }

        public bool IsReferencedSafetyFunction(EventId safetyFunctionId, DriveEntry container)
        {
            return IsSafetyFunctionActive(safetyFunctionId, container);
        }

        public bool IsFunctionUsed(EventId safetyFunctionId, DriveEntry container)
        {
            return IsSafetyFunctionActive(safetyFunctionId, container);
        }

        public abstract bool IsSafetyFunctionActive(EventId safetyFunctionId, DriveEntry container);

        public abstract bool SetActiveSafetyFunctions(IList<EventId> safetyFunctionIds, DriveEntry container);
    }
}
