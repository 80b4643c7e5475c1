/*
 * Fetches the data table for a module and table reference; ICachedDataTableService adds caching on
 * top.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Data.DataTable;

namespace GARDEZO.Core.DataTable
{
    public interface IDataTableService 
    {        
        IDataTable GetTable(IMtReference index);       
    }
}
