/*
 * Holds one table row as a map from column name to value, with a null entry for each column the
 * given table has at construction. Values are read and written by column object, by column name or
 * by position. The name and position forms throw ArgumentException for a column the row lacks.
 * Columns added to the table later never appear in rows built before them.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public abstract class DataRowBase : IDataTableRow, GARDEZO.Core.Platform.Data.Collection.ICollection<object>
    {
        /// <summary>
        /// Keyed by column name, so two columns with the same name make the constructor throw from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        protected DataRowBase(IDataTable table)
        {
            foreach (var column in table.Columns)
            {
                _fields.Add(column.Name, null);
            }
        }

        /// <summary>
        /// Unlike the string indexer, this one makes no check: reading an unknown name throws
        /// KeyNotFoundException, and writing one adds a new entry that raises Count.
        /// </summary>
        public object this[IDataTableColumn column]
        {
            get { return _fields[column.Name]; }
            set { _fields[column.Name] = value; }
        }

        public object this[string columnName]
        {
            get
            {
                if (!_fields.ContainsKey(columnName))
                    throw new ArgumentException(string.Format("Column '{0}' does not exist", columnName));

                return _fields[columnName];
            }
            set
            {
                if (!_fields.ContainsKey(columnName))
                    throw new ArgumentException(string.Format("Column '{0}' does not exist", columnName));

                _fields[columnName] = value;
            }
        }

        public bool Contains(string columnName)
        {
            return _fields.ContainsKey(columnName);
        }

        public int Count
        {
            get { return _fields.Count; }
        }

        /// <summary>
        /// The setter is private and this class never calls it, so Name stays null.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Counts along the keys in the dictionary's enumeration order, so each access is linear;
        /// index 2 returns the third key's value, and a negative or too-large index runs out of
        /// keys and throws.
        /// </summary>
        public object this[int index]
        {
            get
            {
                var tmp = 0;
                foreach (var columnName in _fields.Keys)
                {
                    if (tmp == index)
                    {
                        return _fields[columnName];
                    }
                    tmp++;
                }

                throw new ArgumentException(string.Format("Column index {0} does not exist", index));
            }
            set
            {
                var tmp = 0;
                foreach (var columnName in _fields.Keys)
                {
                    if (tmp == index)
                    {
                        _fields[columnName] = value;
                        return;
                    }
                    tmp++;
                }

                throw new ArgumentException(string.Format("Column index {0} does not exist", index));
            }
        }
    }
}
