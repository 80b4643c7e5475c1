/*
 * Reads a referenced table: its row count, column info from firstCol, chosen columns from a row
 * offset with their byte sizes, a raw row, or one cell as text. Only GetRowCount returns a plain
 * int, with no status.
 */
using System.Collections.Generic;

using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IDataTableObject
    {
        bool GetColumnInfo(IMtReference index, ushort firstCol, out byte[] value, out byte status);

        bool ReadColumn(IMtrReference index, ushort rowOffset, IList<int> columnIndexes, out IList<int> byteSizes,
            out IList<IList<byte>> value, out byte status);

        int GetRowCount(IMtReference index);

        bool GetCellAsString(IMtrReference index, string column, out string value, out byte status);

        bool GetRow(IMtrReference index, out byte[] value, out byte status);
    }
}
