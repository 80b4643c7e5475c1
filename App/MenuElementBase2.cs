/*
 * Base for menu entries built from one row of a loader data table. It stores the row, the data
 * set, the loader table, a name and a menu index, and derives the display text from the row's
 * IDname and NameType columns. IsVisible returns true here.
 */
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public abstract class MenuElementBase2 : MenuItemBase2
    {
        private readonly string name;
        protected readonly IDataTableRow row;
        protected readonly GARDEZO.Core.DataTable.IDataSet dataSet;
        protected readonly IDataTable dataTable;
        private readonly string menuIndex;

        /// <summary>
        /// The name is used only as a prefix when Text picks the per-name text table.
        /// </summary>
        public MenuElementBase2(string name, IDataTableRow currentRowInLoaderDataTable, GARDEZO.Core.DataTable.IDataSet dataset, IDataTable loaderTable, string menuIndex)
        {
            this.name = name;
            this.row = currentRowInLoaderDataTable;
            this.dataSet = dataset;
            this.dataTable = loaderTable;
            this.menuIndex = menuIndex;
        }

        public override string Text
        {
            get
            {
                var id = this.row["IDname"].ToString();
                var nameType = this.row["NameType"].ToString();

                // NameType "1" looks the IDname up in the loader table itself, and "2" looks it up
                // in the data set table named name + "VariousNames_" (name "Drive" gives
                // "DriveVariousNames_"). Any other NameType, or no matching row, yields null, and
                // otherwise the first matching row's Text column is returned.
                switch (nameType)
                {
                    case "1":
                        {
                            var rows = this.dataTable.Rows.Select("IDname", id, SelectQuery.Equals);
                            if (rows.Count > 0)
                            {
                                return rows[0]["Text"].ToString();
                            }
                            return null;
                        }

                    case "2":
                        {
                            var rows = this.dataSet[this.name + "VariousNames_"].Rows.Select("IDname", id, SelectQuery.Equals);
                            if (rows.Count > 0)
                            {
                                return rows[0]["Text"].ToString();
                            }
                            return null;
                        }
                }

                return null;
            }
        }

        public override string MenuIndex
        {
            get { return this.menuIndex; }
        }

        public override bool IsVisible
        {
            get { return true; }
        }
    }
}
