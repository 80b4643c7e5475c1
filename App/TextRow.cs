/*
 * Row type for TextTable, adding nothing to DataRowBase.
 */
using GARDEZO.Core.Platform.Data.DataTable;

namespace App {
    public class TextRow : DataRowBase {
        public TextRow(IDataTable table) : base(table) { }
    }
}
