/*
 * A column identified only by a name set at construction, which always reports string as its data
 * type.
 */
using System;

using GARDEZO.Core.Platform.Data.DataTable;

namespace App {
    public class TextColumn : IDataTableColumn {

        private string columnName;

        public TextColumn(string name) {
            Name = name;
        }

        public Type DataType {
            get { return typeof(string); }
        }

        public string Name {
            get { return columnName; }
            private set { columnName = value; }
        }
    }
}
