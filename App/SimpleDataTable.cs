/*
 * A named table whose columns are all string-typed, with rows added as given and Text rendering
 * them as an XML-style document. Rows take their fields from the columns present when they are
 * built, so columns should be added before any row is created.
 */
using System.Text;
using System.Linq;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
    public class SimpleDataTable : DataTableBase
    {
        private readonly string _name;

        public SimpleDataTable(string name = null)
        {
            _name = name;
        }

        public override string TableName { get { return _name; } }
        
        /// <summary>
        /// Adds a column by its string name.
        /// </summary>
        public void AddColumn(string name)
        {
            ColumnItems.Add(new StringColumn(name));
        }

        /// <summary>
        /// Adds a row.
        /// </summary>
        public void AddRow(IDataTableRow row)
        {
            RowItems.Add(row);
        }

        public string Text
        {
            get
            {
                var str = new StringBuilder();

                // An empty table yields an empty string, with no declaration or root element.
                if (0 >= this.Rows.Count)
                    return str.ToString();

                str.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<MUDataTable xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">");

                for (var row = 0; row < this.Rows.Count; ++row)
                {
                    // Values are read by position, so each row's field order must match
                    // ColumnItems; a row with fewer fields than the table throws
                    // ArgumentException, and a null value renders as empty text.
                    str.Append("\t<MURow>");
                    for (var col = 0; col < ColumnItems.Count; ++col)
                    {
                        // Each element is closed with its own column name.
                        if (col < ColumnItems.Count - 1)
                        {
                            str.Append("<" + ColumnItems[col].Name + ">" + ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)Rows[row])[col] + "</" + ColumnItems[col].Name + ">");
                        }
                        else if (col == ColumnItems.Count - 1)
                        {
                            str.Append("<" + ColumnItems[col].Name + ">" + ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)Rows[row])[col] + "</" + ColumnItems[col].Name + ">");
                        }
                    }
                    str.Append(row == this.Rows.Count - 1 ? "</MURow>\n" : "</MURow>\n");
                }

                str.Append("</MUDataTable>");
                
                return str.ToString();
            }
        }
    }
}
