/*
 * Wraps a byte buffer holding a header block followed by fixed-width row data as a table. The
 * header is parsed by DataBlock from offset 0, with its column list read from offset 6, and it
 * supplies the table's columns. The bytes after the header are cut into rows, and each value is
 * decoded column by column. ToBinary joins the header bytes and the row bytes back into one array.
 */
using System;

using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Common.File;

namespace App {
    public class BinaryTable : DataTableBase {
        protected readonly DataBlock header;
        protected readonly byte[] data;

        /// <summary>
        /// The header is parsed once for each argument, and the data argument receives every byte
        /// from header.TotalSize to the end.
        /// </summary>
        public BinaryTable(byte[] bytes) : this( createHeader(bytes) ,commands(createHeader(bytes),bytes)) { }

        public BinaryTable(DataBlock header, byte[] data) {
            this.data = data;
            this.header = header;

            created();
        }


        private void created() {
            foreach (var item in header.ColumnList) {
                ColumnItems.Add(item);
            }
            
            int i = 0;

            // Each pass reads one whole row and moves i forward by each column's Size. For
            // example, columns of sizes 2 and 4 use 6 bytes per row, so 12 data bytes give two
            // rows.
            while (i < data.Length) {
                DefaultRow row = new DefaultRow(this);

                foreach (IecColumn column in header.ColumnList) {
                    row[column] = IecTypeTable.ReadValue(data, i, column.IecType, true, column.Size);
                    i += column.Size;
                }
                RowItems.Add(row);
            }
        }

        internal byte[] ToBinary() {
            byte[] binary = new byte[header.Bytes.Length + data.Length];

            // The header bytes come first and the row bytes follow directly after them.
            Array.Copy(header.Bytes, binary, header.Bytes.Length);
            Array.Copy(data, 0, binary, header.Bytes.Length, data.Length);

            return binary;
        }

        private static DataBlock createHeader(byte[] bytes) {
            DataBlock block = new DataBlock(bytes, 0);
            block.ReadColumns(bytes, 6);
            return block;
        }

        private static byte[] commands(DataBlock header, byte[] bytes) {
            byte[] commands = new byte[bytes.Length - header.TotalSize];
            Array.Copy(bytes, header.TotalSize, commands, 0, commands.Length);
            return commands;
        }

        /// <summary>
        /// Always null for this table type.
        /// </summary>
        public override string TableName {
            get { return null; }
        }
    }
}
