/*
 * Two concrete row types that add nothing to the base row and take their fields from the given
 * table.
 */
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public class DefaultRow : DataRowBase
    {
        public DefaultRow(IDataTable table) : base(table)
        {}
    }

    public class PlainRow : DataRowBase
    {
        public PlainRow(IDataTable table) : base(table)
        {}
    }
}
