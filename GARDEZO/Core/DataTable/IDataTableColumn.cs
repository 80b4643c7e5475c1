using System;

namespace GARDEZO.Core.DataTable
{
    /// <summary>
    /// Represents a column in a DataTable of a database.
    /// </summary>
    public interface IDataTableColumn
    {
        /// <summary>
        /// The runtime type that values in this column hold, which tells callers how to cast cell
        /// values read from a row.
        /// </summary>
        System.Type DataType { get; }

        /// <summary>
        /// Column name, used as the key for name lookups in rows and for the column argument of
        /// Select.
        /// </summary>
        string Name { get; }
    }
}
