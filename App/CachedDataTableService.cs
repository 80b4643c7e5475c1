/*
 * Wraps a backend table service with a cache keyed by module, table and language. Reads go through
 * GetCachedTable, which tries the cache under the system language, then under the device language,
 * and only then calls GetTable, which loads from the backend and stores the result. For tables
 * outside the language-dependent code range the language stays 0, so both lookups hit the same
 * key. RemoveTableFromCache uses the same lookup order, and RefreshTable and
 * ClearDynamicTablesFromCache are built on it.
 */
using System.Reflection;

using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Info;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public class CachedDataTableService : IExposedCachedDataTableService
    {
        #region Fields

        /// <summary>
        /// Created by the factory in the constructor and returned as-is by Cache, so entries that
        /// other code adds or removes through that property are seen here too.
        /// </summary>
        private readonly IDataCache<IMtlReference, IDataTable> cache;

        private readonly IDataTableService tableService;

        private readonly IDeviceLanguageNumberProvider deviceLanguageNumberProvider;

        private readonly ILogger logger;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cacheFactory">The cache factory.</param>
        /// <param name="tableService">The backend data table service (e.g. CDTBService).</param>
        /// <param name="deviceLanguageNumberProvider">The device language number service.</param>
        /// <param name="logger"></param>
        public CachedDataTableService(IDataCacheFactory cacheFactory, IDataTableService tableService, IDeviceLanguageNumberProvider deviceLanguageNumberProvider, ILogger logger)
        {
            cache                  = cacheFactory.CreateMtlCache<IDataTable>();
            this.tableService      = tableService;
            this.deviceLanguageNumberProvider = deviceLanguageNumberProvider;
            this.logger = logger;
        }
        #endregion

        #region IDataTableService properties and methods

        /// <summary>
        /// Gets an instance of the underlying cache.
        /// </summary>
        /// <value>
        /// The cache.
        /// </value>
        public IDataCache<IMtlReference, IDataTable> Cache
        {
            get
            {
                return cache;
            }
        }

        /// <summary>
        /// Clears the values from cache.
        /// </summary>
        public void ClearCache()
        {
            cache.ClearValuesFromCache();
        }

        /// <summary>
        /// Removes the value for the specified index from cache. Getting the value afterwards will result in a reload.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        public void RemoveTableFromCache(IMtReference index)
        {
            var mtl = new DdcpParameterAddress(index.Module, index.Table, 0);
            if (ReferenceRanges.IsCodeBetween430And500(mtl.Table))
            {
                mtl.Language = deviceLanguageNumberProvider.GetSystemLanguage();
            }

            // Removes at most one entry: if an entry exists under the system language, any
            // device-language entry stays cached.
            if (cache.GetValueFromCache(mtl) != null)
                cache.ClearValueFromCache(mtl);
            else
            {
                if (ReferenceRanges.IsCodeBetween430And500(mtl.Table))
                {
                    mtl.Language = deviceLanguageNumberProvider.GetDeviceLanguage();
                }
                if (cache.GetValueFromCache(mtl) != null)
                    cache.ClearValueFromCache(mtl);
            }
        }

        /// <summary>
        /// Returns null for a null reference; otherwise it returns a cached table or whatever
        /// GetTable loads, which can also be null. For example, a language-dependent table is
        /// looked up as (module, table, system language), then (module, table, device language),
        /// and if both miss it is loaded and cached under the device language.
        /// </summary>
        public IDataTable GetCachedTable(IMtReference index)
        {
            if (index == null) 
            {
                return null;
            }
            var mtl = new DdcpParameterAddress(index.Module, index.Table, 0);
            if (ReferenceRanges.IsCodeBetween430And500(mtl.Table))
            {
                mtl.Language = deviceLanguageNumberProvider.GetSystemLanguage();
            }
            var val = cache.GetValueFromCache(mtl);

            if (val != null)
            {
                return val;
            }

            if (ReferenceRanges.IsCodeBetween430And500(mtl.Table))
            {
                mtl.Language = deviceLanguageNumberProvider.GetDeviceLanguage();
            }
            val = cache.GetValueFromCache(mtl);

            if (val != null)
            {
                return val;
            }
            // GetTable reads only the module and table from this address and chooses the language
            // for the new cache key itself.
            var result = this.GetTable(mtl);
            return result;
        }

        /// <summary>
        /// Removal clears at most one language entry, so when both entries exist the reload can
        /// still be served from the cache.
        /// </summary>
        public IDataTable RefreshTable(IMtReference tableReference)
        {
            RemoveTableFromCache(tableReference);
            return GetCachedTable(tableReference);
        }

        public void ClearDynamicTablesFromCache()
        {
            lock(cache)
            {
                foreach(var value in cache.GetKeyValuePairs())
                {
                    // Each key in the dynamic module range goes through RemoveTableFromCache,
                    // which rebuilds the address from module and table and does not use the key's
                    // own language.
                    if (ReferenceRanges.IsModuleIn172To299(value.Key))
                    {
                        RemoveTableFromCache(value.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the table.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public IDataTable GetTable(IMtReference index)
        {
            var table = tableService.GetTable(index);

            // Language 0 marks tables that do not depend on language; in-range tables are stored
            // under the device language, which GetCachedTable checks second.
            var language = (short)0;
            if (ReferenceRanges.IsCodeBetween430And500(index.Table))
            {
                language = deviceLanguageNumberProvider.GetDeviceLanguage();
            }
            // A null result is not cached, so a missing table is requested from the backend again
            // on every cache miss.
            if (table != null) 
            {
                cache.AddValueToCache(new DdcpParameterAddress(index.Module, index.Table, language), table);
            }
            return table;
        }
        #endregion
    }
}
