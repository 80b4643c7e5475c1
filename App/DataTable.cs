/*
 * Supplies a table base that owns one column list and one row list. Subclasses get mutable IList
 * access, and outside callers get the same objects through the collection interfaces.
 * ColumnCollection adds a lookup by name, and RowCollection filters rows by the text of one field.
 */
using System.Collections.Generic;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public abstract class DataTableBase : IDataTable
    {
        public abstract string TableName { get; }

        private readonly ColumnCollection _columns = new ColumnCollection();
        private readonly RowCollection _rows = new RowCollection();

        protected IList<IDataTableColumn> ColumnItems { get { return _columns; } }
        protected IList<IDataTableRow> RowItems { get { return _rows; } }

        public IDataTableColumnCollection Columns { get { return _columns; } }
        public IDataTableRowCollection Rows { get { return _rows; } }
    }

    public class ColumnCollection : List<IDataTableColumn>, IDataTableColumnCollection
    {
        public bool Contains(string columnName)
        {
            foreach (var column in this)
            {
                // String.Equals here is ordinal and case-sensitive, and a column whose Name is
                // null throws NullReferenceException.
                if (column.Name.Equals(columnName))
                    return true;
            }

            return false;
        }
    }

    public class RowCollection : List<IDataTableRow>, IDataTableRowCollection
    {
        /// <summary>
        /// Returns a new collection holding the matching row objects themselves in their original
        /// order; any operator other than StartsWith is treated as Equals.
        /// </summary>
        public IDataTableRowCollection Select(string column, string comparison, SelectQuery queryOperator = SelectQuery.Equals)
        {
            var resultList = new RowCollection();

            foreach (var row in this)
            {
                switch (queryOperator)
                {
                    case SelectQuery.StartsWith:
                        // Each row must implement the cast interface and hold the column, and a
                        // null field value throws at ToString; this StartsWith overload compares
                        // by the current culture, while Equals below is ordinal.
                        if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[column].ToString().StartsWith(comparison))
                        {
                            resultList.Add(row);
                        }
                        break;
                    case SelectQuery.Equals:
                    default:
                        if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[column].ToString().Equals(comparison))
                        {
                            resultList.Add(row);
                        }
                        break;
                }
            }

            return resultList;
        }
    }
}
