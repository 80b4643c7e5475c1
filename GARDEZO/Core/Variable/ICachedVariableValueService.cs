using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;

using System.Collections.Generic;

namespace GARDEZO.Core.Variable
{
    /**
     * Should only be applicable to variables, parameters or measurements; ie, objects
     * which have their values identified using MTR. It should probably NOT be use by objects
     * that use indexes or IDs.
     */
    public interface ICachedVariableValueService : IVariableValueService
    {
        void ClearCache();

        /// <summary>
        /// Drops single entries so the next read fetches fresh values.
        /// </summary>
        void RemoveVariableValueFromCache(IReference reference);

        void RemoveVariableValuesFromCache(IList<IReference> references);

        /// <summary>
        /// Reads through the cache; entries are keyed by reference.
        /// </summary>
        IServiceReturn<IVariableValue> GetCachedVariableValue(IReference reference, ushort dataType = 0,
            string formatter = null);

        IList<IVariableValue> GetCachedVariableValues(IList<IReference> references, IList<ushort> dataTypes = null,
            IList<string> formatters = null);
    }
}
