/*
 * Builds a data table for a referenced module table from a data-table object. It produces a text
 * table when the table code passes ReferenceRanges.IsCodeBetween430And500, and a binary table
 * otherwise. Both builders first get the row count and column layout through GetColumns, then try
 * TryReadColumns, which pulls whole columns in segmented reads and spreads the bytes into per-row
 * buffers or per-row strings. If that attempt fails, each builder logs a warning and falls back to
 * reading the table one row or one cell at a time. Column layouts come from SourceLocation values:
 * FileName is the column name, Line is the IEC type and Column is the byte width.
 */
namespace App {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using GARDEZO.Core.Common.Reference;
    using GARDEZO.Core.Common.Cache;
    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Platform.Data.DataTable;
    using GARDEZO.Core.Transport.HMI.Object;
    
    
    /// <summary>
    /// Supplies CreateDataTable for DataTableServiceBase; every other member is a private helper of
    /// the two building paths.
    /// </summary>
    public class CachedDataTableLoader : DataTableServiceBase {
        
        /// <summary>
        /// Forwards its dependencies to the base class and passes null for the base's last
        /// parameter; DataTableObject, Logger and referenceFactory used below are not declared here
        /// and come from that base.
        /// </summary>
        public CachedDataTableLoader(GARDEZO.Core.Common.Cache.IDataCacheFactory dataCacheFactory, GARDEZO.Core.Transport.HMI.Object.IDataTableObject dataTableObject, GARDEZO.Core.Common.Reference.IReferenceFactory referenceFactory, GARDEZO.Core.Common.Logger.ILogger logger) : 
                base(dataCacheFactory, dataTableObject, referenceFactory, logger, null) {
        }
        
        /// <summary>
        /// Returns null when the table has no rows. TryReadColumns repeats the same
        /// IsCodeBetween430And500 check on the same table code, so the two always agree on text
        /// versus binary handling.
        /// </summary>
        protected override GARDEZO.Core.Platform.Data.DataTable.IDataTable CreateDataTable(GARDEZO.Core.Common.Reference.IMtReference reference) {
            if (!ReferenceRanges.IsCodeBetween430And500(reference.Table)) {
                return CreateBinaryTable(reference);
            }
            else {
                return CreateTextTable(reference);
            }
        }
        
        /// <summary>
        /// Sets the row count through the out parameter before anything else, so callers test
        /// rowCount rather than the returned list. On zero rows it logs the module and table and
        /// returns null without asking for the column layout.
        /// </summary>
        private System.Collections.Generic.IList<SourceLocation> GetColumns(GARDEZO.Core.Common.Reference.IMtReference reference, out int rowCount) {
            rowCount = this.DataTableObject.GetRowCount(reference);
            if ((rowCount == 0)) {
                this.Logger.WarningWithFormat(EncodedStrings.DecodeString(64924), new object[] {
                            reference.Module,
                            reference.Table});
                return null;
            }
            else {
                return GetSourceLocations(reference);
            }
        }
        
        private GARDEZO.Core.Platform.Data.DataTable.IDataTable CreateTextTable(GARDEZO.Core.Common.Reference.IMtReference reference) {
            int rowCount = 0;
            System.Collections.Generic.IList<SourceLocation> columns = this.GetColumns(reference, out rowCount);
            // The zero test comes before any use of columns, because columns is null in that case.
            if ((rowCount == 0)) {
                return null;
            }
            GARDEZO.Core.Platform.Data.DataTable.IDataTable dataTable;
            // The column-wise bulk read is tried first; only its failure leads to the per-cell
            // loop below.
            if (this.TryReadColumns(rowCount, reference, columns, out dataTable)) {
                return dataTable;
            }
            this.Logger.WarningWithFormat(EncodedStrings.DecodeString(64981), new object[] {
                        reference.Module,
                        reference.Table});
            System.Collections.Generic.List<string> columnNames = new System.Collections.Generic.List<string>();
            foreach (SourceLocation column in columns) {
                columnNames.Add(column.FileName);
            }
            TextTable textTable = new TextTable(columnNames, null, 0);
            // Rows are numbered from 1, matching the row index given to CreateHmiMtrReference.
            // Each cell is fetched by the name of the table column, in the order the TextTable
            // lists its columns.
            for (int i = 1; (i <= rowCount); i = (i + 1)) {
                System.Collections.Generic.List<string> rowValues = new System.Collections.Generic.List<string>();
                foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableColumn tableColumn in textTable.Columns) {
                    GARDEZO.Core.Common.Reference.IReference cellReference = referenceFactory.CreateHmiMtrReference(reference.Module, reference.Table, ((short)(i)));
                    string value = "";
                    byte status = 0;
                    // A failed cell read aborts the whole table with an exception rather than
                    // leaving a short row. On success, each occurrence of the decoded string in
                    // the value is replaced with a newline character.
                    if (this.DataTableObject.GetCellAsString(cellReference, tableColumn.Name, out value, out status)) {
                        rowValues.Add(value.Replace(EncodedStrings.DecodeString(36223), '\n'.ToString()));
                    }
                    else {
                        throw new System.Exception(EncodedStrings.DecodeString(65094));
                    }
                }
                textTable.AddRow(rowValues);
            }
            return textTable;
        }
        
        private GARDEZO.Core.Platform.Data.DataTable.IDataTable CreateBinaryTable(GARDEZO.Core.Common.Reference.IMtReference reference) {
            int rowCount = 0;
            System.Collections.Generic.IList<SourceLocation> columns = this.GetColumns(reference, out rowCount);
            if ((rowCount == 0)) {
                return null;
            }
            // The row width is the sum of every column's byte width; for example, widths 2, 4 and
            // 8 give 14 bytes per row.
            int rowSize = 0;
            foreach (SourceLocation column in columns) {
                rowSize = (rowSize + column.Column);
            }
            GARDEZO.Core.Platform.Data.DataTable.IDataTable dataTable;
            if (this.TryReadColumns(rowCount, reference, columns, out dataTable)) {
                return dataTable;
            }
            this.Logger.WarningWithFormat(EncodedStrings.DecodeString(65133), new object[] {
                        reference.Module,
                        reference.Table});
            byte[] data = new byte[0];
            System.Collections.Generic.List<byte[]> rows = new System.Collections.Generic.List<byte[]>();
            int rowNumber;
            for (rowNumber = 1; (rowNumber <= rowCount); rowNumber = (rowNumber + 1)) {
                GARDEZO.Core.Common.Reference.IReference cellReference = referenceFactory.CreateHmiMtrReference(reference.Module, reference.Table, ((short)(rowNumber)));
                byte[] rowBytes;
                byte status;
                if (this.DataTableObject.GetRow(cellReference, out rowBytes, out status)) {
                    rows.Add(rowBytes);
                }
                else {
                    throw new System.Exception(EncodedStrings.DecodeString(65244));
                }
                // Each pass grows the buffer by one row and copies only the first rowSize bytes of
                // the fetched row, so Array.Copy throws if a row is shorter than rowSize. With
                // rowSize 14 and three rows, the final buffer holds 42 bytes.
                byte[] buffer = new byte[(data.Length + rowSize)];
                System.Array.Copy(data, buffer, data.Length);
                System.Array.Copy(rowBytes, 0, buffer, data.Length, rowSize);
                data = buffer;
            }
            // Builds one IEC column descriptor per SourceLocation, in the same order the bytes are
            // laid out within a row.
            System.Collections.Generic.List<IecColumn> iecColumns = new System.Collections.Generic.List<IecColumn>();
            foreach (SourceLocation column in columns) {
                iecColumns.Add(new IecColumn() {
                            IecType = ((ushort)(column.Line)),
                            Size = column.Column,
                            Name = column.FileName});
            }
            // The DataBlock receives 1, the row width, the descriptors, the column count and the
            // row count, followed by the packed row bytes.
            dataTable = new BinaryTable(new DataBlock(((byte)(1)), ((ushort)(rowSize)), iecColumns, ((byte)(columns.Count)), ((ushort)(rowCount))), data);
            return dataTable;
        }
        
        /// <summary>
        /// Reads the table column by column in as many ReadColumn calls as needed. It returns true
        /// with a filled table, or false after logging when a reply is inconsistent or a call
        /// fails; a thrown exception is logged and also gives false. Segments are 1-based column
        /// numbers, rowNumber is the 1-based row the next read starts at, and addressOffset counts
        /// the bytes of that row already received for the current segment.
        /// </summary>
        private bool TryReadColumns(int rowCount, GARDEZO.Core.Common.Reference.IMtReference reference, System.Collections.Generic.IList<SourceLocation> columns, out GARDEZO.Core.Platform.Data.DataTable.IDataTable dataTable) {
            dataTable = null;
            try {
                System.Collections.Generic.List<byte[]> rows = new System.Collections.Generic.List<byte[]>();
                System.Collections.Generic.List<string> texts = new System.Collections.Generic.List<string>();
                int rowNumber = 1;
                ushort addressOffset = 0;
                int auxByteCount = 0;
                System.Collections.Generic.List<int> segments = new System.Collections.Generic.List<int>();
                int rowIndex;
                // Preallocates one zeroed full-width buffer and one empty string per row, so later
                // writes can index any row directly.
                for (rowIndex = 0; (rowIndex < rowCount); rowIndex = (rowIndex + 1)) {
                    SetRow((rowIndex + 1), new byte[this.GetRowSize(columns)], rows);
                    texts.Add(string.Empty);
                }
                // auxByteCount ends as the full row width, and segments starts as every column
                // number from 1 to n; finished segments are removed from its front.
                for (int i = 0; (i < columns.Count); i = (i + 1)) {
                    auxByteCount = (auxByteCount + columns[i].Column);
                    segments.Add((i + 1));
                }
                bool firstSegmentDone;
                do {
                    GARDEZO.Core.Common.Reference.IReference cellReference = referenceFactory.CreateHmiMtrReference(reference.Module, reference.Table, ((short)(rowNumber)));
                    System.Collections.Generic.IList<int> segmentSizes;
                    System.Collections.Generic.IList<System.Collections.Generic.IList<byte>> segmentData;
                    byte status;
                    // Each read asks for all remaining segments, starting at rowNumber and
                    // addressOffset; a false return ends the attempt without logging here.
                    if (this.DataTableObject.ReadColumn(cellReference, addressOffset, segments, out segmentSizes, out segmentData, out status)) {
                        // A valid reply has one size per data block and no more blocks than
                        // segments requested.
                        if (((segmentSizes.Count != segmentData.Count) 
                                    || (segmentSizes.Count > segments.Count))) {
                            this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(65281), new object[] {
                                        segmentSizes.Count,
                                        segmentData.Count,
                                        segments.Count,
                                        reference.Module,
                                        reference.Table});
                            return false;
                        }
                        // A single empty block would leave rowNumber and addressOffset unchanged,
                        // so the same request would be sent again; it is rejected instead.
                        if ((segmentData.Count == 1)) {
                            if ((segmentData[0].Count == 0)) {
                                this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(65579), new object[] {
                                            reference.Module,
                                            reference.Table,
                                            rowNumber});
                                return false;
                            }
                        }
                        ushort firstSegmentLength = 0;
                        firstSegmentDone = false;
                        // When the previous reply ended inside a row, firstSegmentLength is the
                        // number of bytes that finish that row; for example, segment size 4 with 2
                        // bytes already held gives 2.
                        if ((addressOffset != 0)) {
                            firstSegmentLength = ((ushort)((segmentSizes[0] - addressOffset)));
                        }
                        // Each pass handles segments[0], segmentSizes[0] and segmentData[0]
                        // together, then either drops all three or clears the reply.
                        while ((segmentData.Count > 0)) {
                            int segment = segments[0];
                            int segmentSize = segmentSizes[0];
                            int columnSize = columns[(segment - 1)].Column;
                            // For text tables the width check below compares the segment size with
                            // itself, so it never fails there.
                            if (ReferenceRanges.IsCodeBetween430And500(reference.Table)) {
                                columnSize = segmentSize;
                            }
                            // The bytes after the leading partial row split into whole rows and a
                            // leftover; for example, 10 bytes with segment size 4 give 2 full rows
                            // and a remainder of 2.
                            int fullRowCount = (((segmentData[0].Count - firstSegmentLength) 
                                        / segmentSize));
                            ushort remainder = ((ushort)(((segmentData[0].Count - firstSegmentLength) 
                                        % segmentSize)));
                            // A segment wider than its column would write past that column's slice
                            // of the row buffer.
                            if ((segmentSize > columnSize)) {
                                this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(65674), new object[] {
                                            segmentSize,
                                            columnSize,
                                            segment,
                                            reference.Module,
                                            reference.Table});
                                return false;
                            }
                            // The full rows may reach exactly one past the last row (rowCount + 1)
                            // but no further; with rowCount 5 and rowNumber 4, at most 2 full rows
                            // are allowed.
                            if (((rowNumber + fullRowCount) 
                                        > (rowCount + 1))) {
                                this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(65812), new object[] {
                                            fullRowCount,
                                            rowCount,
                                            segment,
                                            reference.Module,
                                            reference.Table,
                                            rowNumber});
                                return false;
                            }
                            int segmentOffset = 0;
                            // segmentOffset is this column's byte position within a row, the sum
                            // of the widths of the columns before it.
                            this.CalculateSegmentOffset(columns, segment, out segmentOffset);
                            if ((segmentOffset < 0)) {
                                this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(66018), new object[] {
                                            segment,
                                            reference.Module,
                                            reference.Table});
                                return false;
                            }
                            // Finishes the row left incomplete by the previous reply and then
                            // moves to the next row. In binary tables it writes after the
                            // addressOffset bytes already stored; in text tables it appends the
                            // decoded text. firstSegmentDone keeps this from running again for
                            // later blocks of the same reply.
                            if (((firstSegmentLength != 0) 
                                        && (firstSegmentDone == false))) {
                                System.Collections.Generic.IList<byte> rowBuffer = this.GetRowBuffer(rowNumber, rowCount, columns, rows);
                                if ((ReferenceRanges.IsCodeBetween430And500(reference.Table) == false)) {
                                    for (int i = 0; (i < firstSegmentLength); i = (i + 1)) {
                                        rowBuffer[(segmentOffset + (addressOffset + i))] = segmentData[0][i];
                                    }
                                }
                                else {
                                    string stringVal = System.Text.Encoding.UTF8.GetString(new System.Collections.Generic.List<byte>(segmentData[0]).ToArray(), 0, firstSegmentLength);
                                    texts[(rowNumber - 1)] = (texts[(rowNumber - 1)] + stringVal);
                                }
                                rowNumber = (rowNumber + 1);
                                firstSegmentDone = true;
                            }
                            // Copies each whole row's slice of this segment into that row at the
                            // column offset, or appends the decoded text to that row's string.
                            for (int i = 0; (i < fullRowCount); i = (i + 1)) {
                                System.Collections.Generic.IList<byte> rowBuffer = this.GetRowBuffer((rowNumber + i), rowCount, columns, rows);
                                if ((ReferenceRanges.IsCodeBetween430And500(reference.Table) == false)) {
                                    for (int j = 0; (j < segmentSizes[0]); j = (j + 1)) {
                                        rowBuffer[(segmentOffset + j)] = segmentData[0][(firstSegmentLength + ((i * segmentSize) + j))];
                                    }
                                }
                                else {
                                    string stringVal = System.Text.Encoding.UTF8.GetString(new System.Collections.Generic.List<byte>(segmentData[0]).ToArray(), (firstSegmentLength + (i * segmentSize)), segmentSize);
                                    texts[((rowNumber + i) 
                                                    - 1)] = (texts[((rowNumber + i) 
                                                    - 1)] + stringVal);
                                }
                            }
                            // Only the last block of a reply can end in a partial row. Its
                            // leftover bytes go to the start of that column's slice in the next
                            // row. A non-zero last byte sets addressOffset to the remainder so the
                            // next read resumes inside that row; for example, remainder 2 gives
                            // addressOffset 2, while a zero last byte resets it to 0.
                            if (((segmentData.Count == 1) 
                                        && (remainder != 0))) {
                                System.Collections.Generic.IList<byte> rowBuffer = this.GetRowBuffer((rowNumber + fullRowCount), rowCount, columns, rows);
                                byte tailByte = 0;
                                for (int i = 0; (i < remainder); i = (i + 1)) {
                                    tailByte = segmentData[0][(firstSegmentLength + ((fullRowCount * segmentSize) 
                                                    + i))];
                                    if ((ReferenceRanges.IsCodeBetween430And500(reference.Table) == false)) {
                                        rowBuffer[(segmentOffset + i)] = tailByte;
                                    }
                                }
                                // In text tables the leftover bytes are appended as decoded text
                                // to the partial row's string instead of being stored in its
                                // buffer.
                                if ((ReferenceRanges.IsCodeBetween430And500(reference.Table) == true)) {
                                    string stringVal = System.Text.Encoding.UTF8.GetString(new System.Collections.Generic.List<byte>(segmentData[0]).ToArray(), (firstSegmentLength + (fullRowCount * segmentSize)), remainder);
                                    texts[((rowNumber + fullRowCount) 
                                                    - 1)] = (texts[((rowNumber + fullRowCount) 
                                                    - 1)] + stringVal);
                                }
                                if ((tailByte == 0)) {
                                    addressOffset = 0;
                                }
                                else {
                                    addressOffset = remainder;
                                }
                            }
                            else {
                                addressOffset = 0;
                            }
                            // Once this segment reaches the end of the table, it is dropped
                            // together with its size and data. The next block in the same reply
                            // then starts again at row 1 with no partial row. Going past rowCount
                            // + 1 is only logged as a warning here.
                            if (((rowNumber + fullRowCount) 
                                        >= (rowCount + 1))) {
                                if (((rowNumber + fullRowCount) 
                                            > (rowCount + 1))) {
                                    this.Logger.WarningWithFormat(EncodedStrings.DecodeString(66131), new object[] {
                                                (rowNumber + fullRowCount),
                                                (rowCount + 1),
                                                segments[0]});
                                }
                                segments.RemoveAt(0);
                                segmentSizes.RemoveAt(0);
                                segmentData.RemoveAt(0);
                                rowNumber = 1;
                                firstSegmentLength = 0;
                            }
                            else {
                                // An unfinished segment is only valid as the last block of a
                                // reply. The reply is then cleared and rowNumber is advanced, so
                                // the next read continues from the first incomplete row.
                                if (((segmentSizes.Count != 1) 
                                            || (segmentData.Count != 1))) {
                                    this.Logger.ErrorWithFormat(EncodedStrings.DecodeString(66230), new object[] {
                                                segments[0]});
                                    return false;
                                }
                                segmentSizes.Clear();
                                segmentData.Clear();
                                rowNumber = (rowNumber + fullRowCount);
                            }
                        }
                    }
                    else {
                        return false;
                    }
                }
                while ((segments.Count > 0));
                // Binary result: the rows are concatenated in order into one buffer of rowCount
                // times the row width.
                if ((ReferenceRanges.IsCodeBetween430And500(reference.Table) == false)) {
                    byte[] result = new byte[0];
                    foreach (byte[] rowBytes in rows) {
                        result = this.ConcatBytes(result, rowBytes);
                    }
                    System.Collections.Generic.List<IecColumn> iecColumns = new System.Collections.Generic.List<IecColumn>();
                    foreach (SourceLocation column in columns) {
                        iecColumns.Add(new IecColumn() {
                                    IecType = ((ushort)(column.Line)),
                                    Size = column.Column,
                                    Name = column.FileName});
                    }
                    // Uses the same DataBlock layout as the row-by-row fallback in
                    // CreateBinaryTable, with auxByteCount as the row width.
                    dataTable = new BinaryTable(new DataBlock(((byte)(1)), ((ushort)(auxByteCount)), iecColumns, ((byte)(columns.Count)), ((ushort)(rowCount))), result);
                }
                else {
                    // Text result: each row's string, gathered from every segment, becomes a row
                    // with a single value. Text containing the decoded string is cut at the first
                    // NUL character, and the decoded replacement string is turned into newlines as
                    // in CreateTextTable.
                    System.Collections.Generic.List<string> columnNames = new System.Collections.Generic.List<string>();
                    foreach (SourceLocation column in columns) {
                        columnNames.Add(column.FileName);
                    }
                    TextTable textTable = new TextTable(columnNames, null, 0);
                    foreach (string text in texts) {
                        if (text.Contains(EncodedStrings.DecodeString(13526))) {
                            textTable.AddRow(new System.Collections.Generic.List<string>(new string[] {
                                                text.Substring(0, text.IndexOf('\0')).Replace(EncodedStrings.DecodeString(36223), '\n'.ToString())}));
                        }
                        else {
                            textTable.AddRow(new System.Collections.Generic.List<string>(new string[] {
                                                text.Replace(EncodedStrings.DecodeString(36223), '\n'.ToString())}));
                        }
                    }
                    dataTable = textTable;
                }
                return true;
            }
            catch (System.Exception exc) {
                // Any exception is logged with its message and turns into a false return, which
                // sends the caller to its fallback reader.
                this.Logger.Error(string.Format(EncodedStrings.DecodeString(66370), exc.Message), exc);
            }
            return false;
        }
        
        /// <summary>
        /// Returns a new array holding first followed by second; neither input array is modified.
        /// </summary>
        private byte[] ConcatBytes(byte[] first, byte[] second) {
            byte[] combined = new byte[(first.Length + second.Length)];
            System.Buffer.BlockCopy(first, 0, combined, 0, first.Length);
            System.Buffer.BlockCopy(second, 0, combined, first.Length, second.Length);
            return combined;
        }
        
        /// <summary>
        /// Maps a 1-based row number to its buffer and creates a zeroed full-width buffer if that
        /// slot is still null. It returns null for row numbers past rowCount.
        /// </summary>
        private byte[] GetRowBuffer(int rowNumber, int rowCount, System.Collections.Generic.IList<SourceLocation> columns, System.Collections.Generic.List<byte[]> rows) {
            rowNumber = (rowNumber - 1);
            if ((rowNumber >= rowCount)) {
                return null;
            }
            if ((rows[rowNumber] == null)) {
                rows[rowNumber] = new byte[this.GetRowSize(columns)];
            }
            return rows[rowNumber];
        }
        
        /// <summary>
        /// Sums the widths of the columns before the 1-based segment; for example, widths 2, 4 and
        /// 8 with segment 3 give 6, and segment 1 gives 0.
        /// </summary>
        private void CalculateSegmentOffset(System.Collections.Generic.IList<SourceLocation> columns, int segment, out int segmentOffset) {
            segmentOffset = 0;
            segment = (segment - 1);
            for (int i = 0; (i < segment); i = (i + 1)) {
                segmentOffset = (segmentOffset + columns[i].Column);
            }
        }
        
        /// <summary>
        /// Returns the row width as the sum of every column's byte width; an empty column list
        /// gives 0.
        /// </summary>
        private int GetRowSize(System.Collections.Generic.IList<SourceLocation> columns) {
            int rowSize = 0;
            foreach (SourceLocation column in columns) {
                rowSize = (rowSize + column.Column);
            }
            return rowSize;
        }
        
        /// <summary>
        /// Stores rowData at the 1-based position rowNumber and replaces any entry already there.
        /// </summary>
        private void SetRow(int rowNumber, byte[] rowData, System.Collections.Generic.IList<byte[]> rows) {
            // insert empty elements if the elements are not sufficient
            while ((rows.Count < rowNumber)) {
                rows.Add(null);
            }
            rows[(rowNumber - 1)] = rowData;
        }
    }
}
