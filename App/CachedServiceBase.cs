/*
 * Combines one variable-value service and one data-table service into a single object that
 * implements both cache interfaces and IPermanentCache. Subclasses supply SaveChanges and Restore.
 * Every other public member passes its arguments unchanged to one of the two services given to the
 * constructor and returns that service's result. Beyond those two references and the logger, the
 * class keeps no state of its own. No member checks the services for null before forwarding, so
 * the constructor must receive non-null services.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable;

namespace App
{
    public abstract class CachedServiceBase : IPermanentCache, ICachedVariableValueService, ICachedDataTableService
    {
        private ICachedVariableValueService variableValueService;
        private ICachedDataTableService dataTableService;
        private ILogger logger;

        /// <summary>
        /// Subclasses provide persistence here; nothing in this base class calls SaveChanges or
        /// Restore itself.
        /// </summary>
        public abstract void SaveChanges();
        public abstract void Restore();

        protected CachedServiceBase(ICachedVariableValueService cachedVariableValueService, ICachedDataTableService cachedDataTableService, ILogger logger)
        {
            CachedVariableValueService = cachedVariableValueService;
            CachedDataTableService = cachedDataTableService;
            Logger = logger;
        }

        /// <summary>
        /// The private accessor means derived classes cannot reach the wrapped service directly and
        /// must use the public forwarding members.
        /// </summary>
        private ICachedVariableValueService CachedVariableValueService
        {
            get { return variableValueService; }
            set { variableValueService = value; }
        }

        private ICachedDataTableService CachedDataTableService
        {
            get { return dataTableService; }
            set { dataTableService = value; }
        }

        protected ILogger Logger
        {
            get { return logger; }
            private set { logger = value; }
        }

        /// <summary>
        /// Both cache interfaces declare ClearCache, so each gets its own explicit implementation
        /// routed to its own service. A caller must cast to one interface to choose which cache is
        /// cleared.
        /// </summary>
        void ICachedVariableValueService.ClearCache()
        {
            CachedVariableValueService.ClearCache();
        }

        void ICachedDataTableService.ClearCache()
        {
            CachedDataTableService.ClearCache();
        }

        public void RemoveTableFromCache(IMtReference index)
        {
            CachedDataTableService.RemoveTableFromCache(index);
        }

        public IDataTable GetCachedTable(IMtReference index)
        {
            return CachedDataTableService.GetCachedTable(index);
        }

        public IDataTable GetTable(IMtReference index)
        {
            return CachedDataTableService.GetTable(index);
        }

        public void RemoveVariableValueFromCache(IReference index)
        {
            CachedVariableValueService.RemoveVariableValueFromCache(index);
        }

        public void RemoveVariableValuesFromCache(IList<IReference> indexes)
        {
            CachedVariableValueService.RemoveVariableValuesFromCache(indexes);
        }

        /// <summary>
        /// The defaults of 0 and null are forwarded as given; their meaning is left to the wrapped
        /// service.
        /// </summary>
        public IServiceReturn<IVariableValue> GetCachedVariableValue(IReference index, ushort dataType = (ushort) 0, string formatter = null)
        {
            return CachedVariableValueService.GetCachedVariableValue(index, dataType, formatter);
        }

        public IList<IVariableValue> GetCachedVariableValues(IList<IReference> indexes, IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            return CachedVariableValueService.GetCachedVariableValues(indexes, dataTypes, formatters);
        }

        /// <summary>
        /// These casts call the member as declared on IVariableValueService. If the wrapped object
        /// does not implement that interface, the cast throws InvalidCastException at run time.
        /// </summary>
        public IVariableValue CreateVariableValue(ushort dataType, byte[] data = null, int offset = 0, int size = 0, string formatter = null, IReference reference = null)
        {
            return ((IVariableValueService)CachedVariableValueService).CreateVariableValue(dataType, data, offset, size, formatter, reference);
        }

        public IServiceReturn<IVariableValue> GetVariableValue(IReference index, ushort dataType = (ushort) 0, string formatter = null)
        {
            return ((IVariableValueService) CachedVariableValueService).GetVariableValue(index, dataType, formatter);
        }

        public IServiceReturn<IList<IVariableValue>> GetVariableValues(IList<IReference> indexes, IList<ushort> dataTypes = null, IList<string> formatters = null)
        {
            return ((IVariableValueService) CachedVariableValueService).GetVariableValues(indexes, dataTypes, formatters);
        }

        /// <summary>
        /// Writes go straight to the wrapped service, and any matching cache update happens inside
        /// that service.
        /// </summary>
        public IServiceReturn SetVariableValue(IReference index, IVariableValue value)
        {
            return CachedVariableValueService.SetVariableValue(index, value);
        }

        public IServiceReturn<IReference> FindVariableReference(IMtnReference criteria)
        {
            return CachedVariableValueService.FindVariableReference(criteria);
        }

        public IServiceReturn<IList<IReference>> FindVariableReferences(IList<IMtnReference> criteria)
        {
            return CachedVariableValueService.FindVariableReferences(criteria);
        }

        /// <summary>
        /// Only the data-table service is asked to drop its dynamic tables; variable values are
        /// left untouched.
        /// </summary>
        public void ClearDynamicTablesFromCache()
        {
            CachedDataTableService.ClearDynamicTablesFromCache();
        }
    }
}
