/*
 * An in-memory table whose columns are TextColumns built from a list of names and whose rows are
 * filled with strings by position. Its name and number are fixed at construction. TableFile reads
 * Number when writing and uses IsLastColumn and IsLastRow to decide where separators go.
 */
using System.Collections.Generic;

using GARDEZO.Core.Platform.Data.DataTable;

namespace App {
    public class TextTable : DataTableBase {
        private readonly string tableName;
        private readonly int number;


        public TextTable(IEnumerable<string> columnNames, string name = null, int number = 0) {
            tableName = name;
            this.number = number;

            ReadColumns(columnNames);
        }

        /// <summary>
        /// Null or empty names are skipped, so ["a", "", "b"] creates two columns, and AddRow
        /// matches values to these remaining columns by position.
        /// </summary>
        private void ReadColumns(IEnumerable<string> columnNames) {
            foreach (var item in columnNames) {
                if (!string.IsNullOrEmpty(item)) {
                    ColumnItems.Add(new TextColumn(item));
                }
            }
        }

        /// <summary>
        /// The row is added to the table before it is filled. Extra values are ignored, and missing
        /// values leave their columns unset. For example, three columns with two values fill only
        /// the first two.
        /// </summary>
        public void AddRow(IList<string> values) {
            TextRow row = new TextRow(this);
            RowItems.Add(row);
            int i = 0;
            foreach (IDataTableColumn column in ColumnItems) {
                if (values.Count > i) {
                    row[column] = values[i++];
                }
            }
        }

        internal bool IsLastColumn(IDataTableColumn column) {
            return (ColumnItems.IndexOf(column) == (ColumnItems.Count - 1));
        }

        internal bool IsLastRow(IDataTableRow row) {
            return (RowItems.IndexOf(row) == (RowItems.Count - 1));
        }

        public override string TableName {
            get {
                return tableName;
            }
        }
        public int Number {
            get {
                return number;
            }
        }
    }
}
