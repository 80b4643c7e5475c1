using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Data.DataTable;

namespace GARDEZO.Core.DataTable
{
    /// <summary>
    /// Service to retrieve a <see cref="IDataTable"/> from the device.
    /// The non-cached value can be send from the application, the cached data table 
    /// can be retrieved from the cache.
    /// 
    /// To avoid multiple request (e.g. for checking the availability of the not predefined cached table, this
    /// service which is stacked on top of <see cref="IDataTableService"/> has to be used.
    /// </summary>
    /// <seealso cref="IDataTableService"/>
    public interface ICachedDataTableService : IDataTableService
    {
        /// <summary>
        /// Removes either all predefined <see cref="IDataTable"/>'s from the cache or all dynamic tables
        /// (the predefined are not removed).
        /// Cached dynamic data tables will be removed.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Removes all cached data tables that are not predefined.
        /// </summary>
        void ClearDynamicTablesFromCache();

        /// <summary>
        /// Tries to remove a <see cref="IDataTable"/> from the cache.
        /// </summary>
        /// <param name="index"></param>
        void RemoveTableFromCache(IMtReference index);

        /// <summary>
        /// Tries to retrieve a cached <see cref="IDataTable"/> for the given <see cref="IMtReference"/>.
        /// If the <see cref="IDataTable"/> is not found, <b>null</b> is returned.
        /// This method does not try to send any request to the device!
        /// </summary>
        /// <param name="index"></param>
        IDataTable GetCachedTable(IMtReference index);
    }
}
