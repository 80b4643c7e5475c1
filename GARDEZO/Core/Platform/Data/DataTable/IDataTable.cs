/*
 * Read-only, COM-visible table model. A table has named, typed columns and a row collection. Each
 * row is a collection of cell values readable by position, by column name or by column object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Data.DataTable
{
    [ComVisible(true)]
    public interface IDataTAbleCell
    {
        object Value { get; }
    }

    [ComVisible(true)]
    public interface IDataTableRow : Collection.ICollection<object>
    {
        object this[IDataTableColumn column] { get; }
    }

    [ComVisible(true)]
    public enum SelectQuery
    {
        StartsWith,
        Equals
    }

    [ComVisible(true)]
    public interface IDataTableRowCollection : IEnumerable<IDataTableRow>
    {
        int Count { get; }
        IDataTableRow this[int row] { get; }

        /// <summary>
        /// Returns another IDataTableRowCollection, so Select calls can be chained; queryOperator
        /// defaults to Equals.
        /// </summary>
        IDataTableRowCollection Select(string column, string comparison, SelectQuery queryOperator = SelectQuery.Equals);
    }

    [ComVisible(true)]
    public interface IDataTableColumn
    {
        Type DataType { get; }
        string Name { get; }
    }

    [ComVisible(true)]
    public interface IDataTableColumnCollection : IEnumerable<IDataTableColumn>
    {
        bool Contains(string columnName);
    }

    [ComVisible(true)]
    public interface IDataTable
    {
        IDataTableColumnCollection Columns { get; }

        IDataTableRowCollection Rows { get; }

        string TableName { get; }
    }
}
