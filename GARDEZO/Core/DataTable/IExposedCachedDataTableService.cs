using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Data.DataTable;

namespace GARDEZO.Core.DataTable
{
    /// <summary>
    /// Interface which exposes a <see cref="IDataCache{TKey, TValue}"/>
    /// So that the data table cache can be accessed from outside.
    /// </summary>    
    public interface IExposedCachedDataTableService : ICachedDataTableService
    {
         /// <summary>
         /// Keyed by IMtlReference, so entries are told apart by language as well as module and
         /// table.
         /// </summary>
         IDataCache<IMtlReference, IDataTable> Cache { get; }
    }
}
