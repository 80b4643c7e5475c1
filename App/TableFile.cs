/*
 * Holds a set of text tables and converts them to and from a tab-separated text format. Reading
 * splits the stream into lines and turns an escape sequence back into newlines. created then takes
 * each line that contains a table marker, reads the table name and row count from it, takes the
 * next line as the column names, and adds the lines after that as rows until it reaches a line
 * containing an end marker or the end of the lines. ToBinary writes the tables back as UTF-8 text,
 * escaping newlines and tabs inside values, and the indexer finds a table by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.IO.Compression;

using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Common.File;

namespace App {
    public class TableFile : DataSetBase, IBinaryFile {
        private const string TablePattern = "\\$TABLE";
        private const char Separator = '\t';

        public TableFile(IEnumerable<IDataTable> tables) {
            foreach (var item in tables) {
                TableList.Add(item);
            }
        }

        public TableFile(Stream input) {
            created(lines(input));
        }

        private IList<string> lines(Stream input) {
            using (StreamReader stream = new StreamReader(input)) {
                List<string> lines = new List<string>();
                string line = stream.ReadLine();
                while (line != null) {
                    // Reverses the newline escaping that ToBinary applies, so one stored line can
                    // yield a value containing newlines.
                    lines.Add(line.Replace(EncodedStrings.DecodeString(36223), '\n'.ToString()));
                    line = stream.ReadLine();
                }
                return lines;
            }
        }

        private void created(IList<string> allLines) {
            foreach(int i in tableLines(allLines)) {
                string line = allLines[i];

                // The marker line is read as three tab-separated parts: marker, table name, row
                // count. For example, "X\tOrders\t5" gives the name "Orders" and a rowCount of 5.
                // A count that is not numeric leaves rowCount at 0 through TryParse.
                int index = line.IndexOf('\t');
                String substr = line.Substring(index + 1);
                index = substr.IndexOf('\t');
                string tableName = substr.Substring(0, index);
                int rowCount;
                int.TryParse(substr.Substring(index + 1), out rowCount);

                line = allLines[i+1];

                if(columns(line).Count == 0) { continue; }

                TextTable table = new TextTable(columns(line), tableName, rowCount);

                // Rows start on the line after the header line. A line containing the end marker
                // ends the table and is not added as a row, and reaching the end of the line list
                // also stops the loop.
                int j = i + 1;
                do {
                    j++;
                    if(j == allLines.Count) { break; }
                    
                    line = allLines[j];
                    if(!line.Contains(EncodedStrings.DecodeString(36228))) {
                        table.AddRow(columns(line));
                    }

                } while(!line.Contains(EncodedStrings.DecodeString(36228)));

                TableList.Add(table);

            }
        }

        /// <summary>
        /// Collects the position of each line that contains the table marker, in order of
        /// appearance.
        /// </summary>
        private IEnumerable<int> tableLines(IList<string> allLines) {
            List<int> tableLines = new List<int>();
            foreach (var line in allLines) {
                if (line.Contains(EncodedStrings.DecodeString(36233))) {
                    tableLines.Add(allLines.IndexOf(line));
                }
            }
            return tableLines;
        }

        /// <summary>
        /// Splits a line on tab characters and unescapes the tab and form-feed sequences in each
        /// cell. A trailing empty cell is dropped, so "a\tb\t" gives [a, b], while "a\t\tb" keeps
        /// its middle empty cell. An empty line still yields one empty cell.
        /// </summary>
        private List<string> columns(string line) {
            List<string> columns = new List<string>();

            string currentString = string.Empty;
            string visualComparisonLine = line;
            for (int i = 0; i < visualComparisonLine.Length; i++) {
                char nextChar = visualComparisonLine[i];
                if (nextChar == '\t') {
                    columns.Add(currentString.Replace(EncodedStrings.DecodeString(36248), '\t'.ToString()).Replace(EncodedStrings.DecodeString(36253), '\f'.ToString()));
                    currentString = string.Empty;
                }
                else { currentString += nextChar; }
            }
            if (currentString.Length > 0) {
                columns.Add(currentString.Replace(EncodedStrings.DecodeString(36248), '\t'.ToString()).Replace(EncodedStrings.DecodeString(36253), '\f'.ToString()));
            }

            if (line == string.Empty) {
                columns.Add(line);
            }

            return columns;
        }

        /// <summary>
        /// Every table in Tables must be a TextTable, because the foreach casts each one. For each
        /// table, this writes a marker line carrying the name and Number, then a tab-joined header
        /// line, then one line per row. Null values are written as empty cells.
        /// </summary>
        private byte[] ToBinary() {
            StringBuilder sb = new StringBuilder();

            foreach (TextTable item in Tables) {
                sb.AppendLine(EncodedStrings.DecodeString(36258) + item.TableName + EncodedStrings.DecodeString(36275) + item.Number);
                foreach (IDataTableColumn column in item.Columns) {
                    sb.Append(column.Name);
                    if (!item.IsLastColumn(column)) { sb.Append('\t'); }
                }
                sb.Append(Environment.NewLine);

                foreach (IDataTableRow row in item.Rows) {
                    foreach (IDataTableColumn column in item.Columns) {
                        object value = row[column];
                        if (value != null) {
                            sb.Append(value.ToString().Replace('\n'.ToString(), EncodedStrings.DecodeString(36223)).Replace('\t'.ToString(), EncodedStrings.DecodeString(36248)));
                        }

                        if (!item.IsLastColumn(column)) { sb.Append('\t'); }
                    }
                    // The newline is left out only after the last row of the last table, so the
                    // output has no trailing line break after the final row.
                    if (!last(item) || !item.IsLastRow(row)) { sb.Append(Environment.NewLine); }
                }
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        private bool last(IDataTable table) {
            // Compares positions in TableList, so a table counts as last only if it is the final
            // entry in the list.
            return (TableList.IndexOf(table) == (TableList.Count - 1));
        }

        public byte[] AsBinary {
            get {
                return ToBinary();
            }
        }

        /// <summary>
        /// Performs a linear search that returns the first table whose TableName equals name.
        /// ArgumentOutOfRangeException is thrown when no table matches.
        /// </summary>
        public override IDataTable this[string name] {
            get {
                foreach (var table in TableList) {
                    if (table.TableName == name) {
                        return table;
                    }
                }

                throw new System.ArgumentOutOfRangeException(EncodedStrings.DecodeString(36278), EncodedStrings.DecodeString(36287));
            }
        }
    }
}
