/*
 * Base for a set of named tables kept in one list, which same-assembly code fills through
 * TableList and callers read through Tables; subclasses supply lookup by name.
 */
using System.Collections.Generic;
using System.Linq;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public abstract class DataSetBase : GARDEZO.Core.DataTable.IDataSet
    {
        private readonly IList<IDataTable> _tables = new List<IDataTable>();
        
        internal IList<IDataTable> TableList
        {
            get { return _tables; }
        }

        public IEnumerable<IDataTable> Tables { get { return _tables; } }
        
        public abstract IDataTable this[string name] { get; }

        public bool HasTable(string name)
        {
            // The == comparison on names is ordinal and case-sensitive.
            return TableList != null && TableList.Any(table => table.TableName == name);
        }
    }
}
