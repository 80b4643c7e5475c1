/*
 * Group of data tables, enumerated or looked up by name through the indexer.
 */
using System.Collections.Generic;
using GARDEZO.Core.Platform.Data.DataTable;

namespace GARDEZO.Core.DataTable 
{
    public interface IDataSet 
    {
        IEnumerable<IDataTable> Tables { get; }
        IDataTable this[string name] { get; }     
    }    
}
