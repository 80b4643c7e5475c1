/*
 * Wraps one data table row and exposes its fields as strings through named properties; each
 * property takes a column key from EncodedStrings.DecodeString with a fixed number and reads it
 * through GetValue, so a missing column or a null cell gives an empty string instead of an
 * exception.
 */
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public class RowAccessor
    {
        private IDataTableRow row;

        public RowAccessor(IDataTableRow dataRow)
        {
            row = dataRow;
        }
        /// <summary>
        /// Checks Contains before indexing, then casts the row to the collection interface to use
        /// its indexer; for example, a cell holding 42 returns "42", while an absent or null cell
        /// returns string.Empty.
        /// </summary>
        private string GetValue(string key)
        {
            if (row.Contains(key))
            {
                if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[key] != null)
                {
                    return ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[key].ToString();
                }
            }
            return string.Empty;
        }

        public string Identifier
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63814));
            }
        }

        public string Title
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63831));
            }
        }

        public string Description
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63840));
            }
        }

        public string Category
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63853));
            }
        }

        public string Source
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63860));
            }
        }

        public string Owner
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63875));
            }
        }

        public string Status
        {
            get
            {
                return GetValue(EncodedStrings.DecodeString(63888));
            }
        }
    }
}
