/*
 * A table column known only by a name fixed at construction, whose data type is always string.
 */
using System;

namespace App
{
    public class StringColumn : GARDEZO.Core.Platform.Data.DataTable.IDataTableColumn
    {
        public StringColumn(string name)
        {
            Name = name;
        }

        public Type DataType { get { return typeof(string); } }
        public string Name { get; private set; }
    }
}
