using System;
using System.Collections;
using System.Collections.Generic;
using GARDEZO.Core.Common.Collection;

namespace GARDEZO.Core.DataTable
{
    /// <summary>
    /// Selects how Select compares a cell value with the comparison string: as a prefix match or as
    /// an exact match.
    /// </summary>
    public enum SelectQuery
    {
        /// <summary>
        /// Checks if the string passed in starts with the comparison string.
        /// </summary>
        StartsWith,

        /// <summary>
        /// Checks if the string passed in equals the comparison string.
        /// </summary>
        Equals
    }

    /// <summary>
    /// Represents a collection of DataTable columns.
    /// </summary>
    public interface IDataTableColumnCollection : IEnumerable<IDataTableColumn>
    {
        /// <summary>
        /// Returns whether a column with the specified name is contained within this collection.
        /// </summary>
        /// <param name="columnName">The column name to check.</param>
        /// <returns>true, if a column with the specified name exists in the collection, otherwise false.</returns>
        bool Contains(string columnName);
    }

    /// <summary>
    /// Represents a row of a DataTable in a database.
    /// </summary>
    public interface IDataTableRow : GARDEZO.Core.Common.Collection.ICollection<object>
    {
        /// <summary>
        /// Gets the value of a row cell via a column.
        /// </summary>
        /// <param name="column">The column the value should be readout from.</param>
        /// <returns>The value of the cell.</returns>
        object this[IDataTableColumn column] { get; }
    }

    /// <summary>
    /// Represents a collection of DataTable rows.
    /// </summary>
    public interface IDataTableRowCollection : IEnumerable<IDataTableRow>
    {
        /// <summary>
        /// Gets the amount of rows in the DataTable.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets a specific row of the DataTable.
        /// </summary>
        /// <param name="row">The index representing the row of the DataTable.</param>
        /// <returns>The row at the specified index.</returns>
        IDataTableRow this[int row] { get; }

        /// <summary>
        /// Extracts a set of rows from the DataTable via a search query.
        /// </summary>
        /// <param name="column">The column to compare values against.</param>
        /// <param name="comparison">The compared value.</param>
        /// <param name="queryOperator">The operator between the value in the row and the compared value.</param>
        /// <returns>A set of rows from the DataTable.</returns>
        IDataTableRowCollection Select(string column, string comparison , SelectQuery queryOperator = SelectQuery.Equals);
    }

    /// <summary>
    /// Read-only contract for a single table cell, exposed as an untyped object.
    /// </summary>
    public interface IDataTAbleCell
    {
        /// <summary>
        /// The value is untyped, so callers must cast it to the type their column declares.
        /// </summary>
        object Value { get; }
    }

    /// <summary>
    /// Represents a table in a database.
    /// </summary>
    public interface IDataTable
    {
        /// <summary>
        /// Gets the columns of the DataTable.
        /// </summary>
        IDataTableColumnCollection Columns { get; }

        /// <summary>
        /// Gets the rows of the DataTable. 
        /// </summary>
        IDataTableRowCollection Rows { get; }

        /// <summary>
        /// Gets the name of the DataTable.
        /// </summary>
        string TableName { get; }
    }
}
