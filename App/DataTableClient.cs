using System;
using System.Collections.Generic;
using System.Text;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{
    /// <summary>
    /// The data tables of a V100 drive over the object access object: each request is the command
    /// byte, the instance and the table's module and table (and row), each 2 bytes; the answer
    /// starts with the signed status.
    /// </summary>
    public class DataTableClient : ProtocolClientBase, IDataTableObject
    {
        private const byte ObjectAccess = 105;

        public DataTableClient(ISyncDeviceProtocol protocol, ILogger logger, short accessKeyMask = 0, ushort timeoutMs = 512)
            : base(protocol, logger, accessKeyMask, timeoutMs)
        {
        }

        public bool GetColumnInfo(IMtReference index, ushort firstCol, out byte[] value, out byte status)
        {
            byte[] answer = Send(TableCommand.GetColumnInfo, index.Module, index.Table, null,
                EndianBitConverter.GetBytes(firstCol, isLittleEndian), EndianBitConverter.GetBytes(maxDataLength, isLittleEndian));
            return Answer(answer, "GetColumnInfo", out value, out status);
        }

        /// <summary>
        /// The answer holds, for each column read, its size in 2 bytes and then its bytes.
        /// </summary>
        public bool ReadColumn(IMtrReference index, ushort rowOffset, IList<int> columnIndexes, out IList<int> byteSizes,
            out IList<IList<byte>> value, out byte status)
        {
            var columns = new byte[1 + 2 * columnIndexes.Count];
            columns[0] = (byte)columnIndexes.Count;
            for (int i = 0; i < columnIndexes.Count; i++)
            {
                EndianBitConverter.WriteUInt16(columns, 1 + 2 * i, (ushort)columnIndexes[i], isLittleEndian);
            }

            byte[] answer = Send(TableCommand.ReadColumn, index.Module, index.Table, index.Row,
                EndianBitConverter.GetBytes(rowOffset, isLittleEndian), columns);
            byteSizes = new List<int>();
            value = new List<IList<byte>>();
            byte[] data;
            if (!Answer(answer, "ReadColumn", out data, out status))
            {
                return false;
            }

            for (int position = 0; position + 2 <= data.Length;)
            {
                int size = EndianBitConverter.ReadUInt16(data, position, isLittleEndian);
                position += 2;
                if (position + size > data.Length)
                {
                    return false;
                }

                byteSizes.Add(size);
                value.Add(EndianBitConverter.GetSubArray(data, position, size));
                position += size;
            }

            return true;
        }

        /// <summary>
        /// 0 when the table cannot be read.
        /// </summary>
        public int GetRowCount(IMtReference index)
        {
            byte[] answer = Send(TableCommand.GetRowCount, index.Module, index.Table, null);
            byte[] data;
            byte status;
            if (!Answer(answer, "GetRowCount", out data, out status) || data.Length < 2)
            {
                return 0;
            }

            return EndianBitConverter.ReadUInt16(data, 0, isLittleEndian);
        }

        public bool GetCellAsString(IMtrReference index, string column, out string value, out byte status)
        {
            byte[] answer = Send(TableCommand.GetCellAsString, index.Module, index.Table, index.Row,
                EndianBitConverter.GetBytes(column, true));
            byte[] data;
            value = null;
            if (!Answer(answer, "GetCellAsString", out data, out status))
            {
                return false;
            }

            value = EndianBitConverter.ReadCString(data, 0, data.Length);
            return true;
        }

        public bool GetRow(IMtrReference index, out byte[] value, out byte status)
        {
            byte[] answer = Send(TableCommand.GetRow, index.Module, index.Table, index.Row,
                EndianBitConverter.GetBytes(maxDataLength, isLittleEndian));
            return Answer(answer, "GetRow", out value, out status);
        }

        private byte[] Send(TableCommand command, short module, short table, short? row, params byte[][] body)
        {
            var head = new byte[row.HasValue ? 9 : 7];
            EndianBitConverter.WriteByte(head, 0, (byte)command, isLittleEndian);
            EndianBitConverter.WriteInt16(head, 1, instance, isLittleEndian);
            EndianBitConverter.WriteInt16(head, 3, module, isLittleEndian);
            EndianBitConverter.WriteInt16(head, 5, table, isLittleEndian);
            if (row.HasValue)
            {
                EndianBitConverter.WriteInt16(head, 7, row.Value, isLittleEndian);
            }

            var parts = new List<byte[]> { head };
            parts.AddRange(body);
            IDeviceProtocolMessage answer;
            protocol.SendRead(new DeviceProtocolMessage(ObjectAccess, EndianBitConverter.ConcatBytes(parts.ToArray()), MessageType.ANSWER), out answer, 0);
            return answer.Data;
        }

        private bool Answer(byte[] answer, string request, out byte[] data, out byte status)
        {
            data = null;
            if (answer == null || answer.Length < 1)
            {
                status = 0xFF;
                return false;
            }

            status = answer[0];
            if (HandleErrorCode(EndianBitConverter.ToSByte(answer[0]), request))
            {
                return false;
            }

            data = EndianBitConverter.GetSubArray(answer, 1, answer.Length - 1);
            return true;
        }

        /// <summary>
        /// The table commands of the object access object, beside its parameter (3) and variable
        /// (4, 8, 9, 10) commands.
        /// </summary>
        private enum TableCommand
        {
            GetRowCount = 1,
            GetColumnInfo = 2,
            GetRow = 5,
            GetCellAsString = 6,
            ReadColumn = 7
        }
    }
}
