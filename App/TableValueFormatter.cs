using System;
using System.Collections.Generic;
using System.Linq;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable.Formatting;


namespace App
{

    /// <summary>
    /// Provides the formatter string and the member layout of a structured data type from the cached data tables.
    /// </summary>
    public class TableValueFormatter : IVariableValueFormatter
    {
        #region Fields

        private readonly ICachedDataTableService dataTableService;
        private readonly IMtReference dataTableIndex;
        private readonly IMtrReference variableValueFormatIndex;
        #endregion

        #region Constructor

        public TableValueFormatter(ICachedDataTableService dataTableService, IMtReference dataTableIndex, IMtrReference variableValueFormatIndex)
        {
            this.dataTableService = dataTableService;
            this.dataTableIndex = dataTableIndex;
            this.variableValueFormatIndex = variableValueFormatIndex;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The table describing the members of the data type.
        /// </summary>
        private IDataTable LayoutTable
        {
            get
            {
                // Read from the cache on each access; no copy is held here.
                return dataTableService.GetCachedTable(dataTableIndex);
            }
        }

        /// <summary>
        /// The row holding the formatter string, or null if the table has no such row.
        /// </summary>
        private IDataTableRow FormatterRow
        {
            get
            {
                IDataTable table = dataTableService.GetCachedTable(variableValueFormatIndex);
                // Row numbers in the reference start at 1, so row 1 is index 0.
                if (table.Rows.Count <= variableValueFormatIndex.Row - 1)
                    return null;
                return table.Rows[variableValueFormatIndex.Row - 1];
            }
        }

        /// <summary>
        /// The formatter string of the data type.
        /// </summary>
        public string FormatterString
        {
            get
            {
                if (FormatterRow == null)
                    return null;
                // The value stored under the formatter attribute name is returned as text.
                return ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)FormatterRow)[FormatterAttributeString.NAME].ToString();
            }
        }

        /// <summary>
        /// The members of the data type, one per table row.
        /// </summary>
        public IList<IVariableValueFormatterMember> Members
        {
            get
            {
                var members = new List<IVariableValueFormatterMember>();
                // Members are rebuilt from the table on every call; their order matches the row
                // order, which fixes the member indexes.
                foreach (var row in LayoutTable.Rows)
                {
                    members.Add(new FormatterMember(row));
                }
                return members;
            }
        }

        #endregion
    }
}
