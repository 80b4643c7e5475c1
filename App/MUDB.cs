/*
 * Models one data block of a binary layout: a six-byte header holding flags, element size, element
 * count and column count, followed by column descriptors. A block is either parsed from header
 * bytes, after which ReadColumns fills the descriptors from a buffer, or built from a column list,
 * whose descriptors are serialized and padded to whole elements. Bytes writes the header and then
 * the descriptors. Multi-byte values are little-endian throughout.
 */
using System;
using System.Data;
using ICSharpCode.SharpZipLib.GZip;
using System.Collections.Generic;
using System.IO;

namespace App
{
    public class DataBlock
    {
        private readonly byte _flags;
        private readonly ushort _iecTypeSize;
        private readonly ushort _blockSize;
        private readonly ushort _unknown;
        private readonly byte _numColumns;
        
        /// <summary>
        /// The padded descriptor length plus the six header bytes, divided by blockSize, gives the
        /// element count in bytes 3 and 4. For example, blockSize 16 and one column named "ab" give
        /// 7 descriptor bytes, padded to 10, so the count is (10 + 6) / 16 = 1 and TotalSize is 16.
        /// blockSize must not be zero.
        /// </summary>
        public DataBlock(byte flags, ushort blockSize, List<IecColumn> columns, byte columnCount, ushort unknown2) : this(new byte[] { flags, (byte)blockSize, (byte)(blockSize >> 8), (byte)((SerializeColumns(columns, blockSize).Length + 6) / blockSize), (byte)(((SerializeColumns(columns, blockSize).Length + 6) / blockSize) >> 8), columnCount }, unknown2)
        {
            _Columns = columns;
        }

        private readonly List<IecColumn> _Columns = new List<IecColumn>();
        /// <summary>
        /// Keeps unknown as Alignment; any failure, including a short array or a rejected flag, is
        /// rethrown as a plain Exception carrying the original message.
        /// </summary>
        public DataBlock(byte[] data, ushort unknown)
        {
            try
            {
                _unknown = unknown;
                if (data.Length < 6)
                    throw new InvalidDataException("Inconsistent block header data");

                _flags = data[0];
                // Bit 3 is also the high bit of SubType, so any block that passes this check has
                // SubType 0 or 1.
                if (HasFlag8)
                    throw new NotImplementedException("Check data only supported for IEC62056 m/u");

                if (HasFlag16)
                    throw new NotImplementedException("Check data only supported for IEC62056 m/u");

                _blockSize = (ushort)(data[2] << 8);
                _blockSize += data[1];

                _iecTypeSize = (ushort)(data[4] << 8);
                _iecTypeSize += data[3];

                _numColumns = data[5];
            }
            catch (Exception ex)
            {
                throw new Exception("Error in block header data:\n" + ex.Message);
            }
        }

        private byte[] _AsArray { get { return ToArray(); } }
        private byte[] _ColArray { get { return SerializeColumns(_Columns, _blockSize); } }

        /// <summary>
        /// Places the header at the start and the padded descriptors right after it in a buffer of
        /// TotalSize bytes; if TotalSize is smaller than both together, Array.Copy throws.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                var ret = new byte[TotalSize];
                Array.Copy(_AsArray, ret, _AsArray.Length);
                Array.Copy(_ColArray, 0, ret, _AsArray.Length, _ColArray.Length);
                return ret;
            }
        }

        /// <summary>
        /// Each descriptor holds the type and the size as two bytes each, then a one-byte name
        /// length and the name with each char cast to one byte. Zero bytes are then appended until
        /// the descriptors plus the six header bytes fill a whole multiple of blockSize.
        /// </summary>
        private static byte[] SerializeColumns(List<IecColumn> columns, ushort blockSize)
        {
            var ret = new byte[0];
            foreach (var col in columns)
            {
                var pos = 0;
                var data = new byte[5 + col.Name.Length];
                data[pos++] = (byte)col.IecType;
                data[pos++] = (byte)(col.IecType >> 8);
                data[pos++] = (byte)col.Size;
                data[pos++] = (byte)(col.Size >> 8);
                data[pos++] = (byte)col.Name.Length;
                for (int i = 0; i < col.Name.Length; ++i)
                    data[pos++] = (byte)col.Name[i];

                var newdst = new byte[ret.Length + data.Length];
                Array.Copy(ret, newdst, ret.Length);
                Array.Copy(data, 0, newdst, ret.Length, data.Length);
                ret = newdst;
            }

            var mod = ((ret.Length + 6) % blockSize);
            if (mod == 0)
                return ret;

            var dst = new byte[ret.Length + (blockSize - mod)];
            Array.Copy(ret, dst, ret.Length);
            ret = dst;

            return ret;
        }

        /// <summary>
        /// Columns already in the list count toward the header's column count, so only the
        /// remainder is read from offset. A zero-length name leaves Name null, and a buffer too
        /// short for every descriptor makes indexing throw.
        /// </summary>
        public void ReadColumns(byte[] data, int offset)
        {
            while (_Columns.Count < _numColumns)
            {
                var col = new IecColumn();

                col.IecType = data[offset++];
                col.IecType += (ushort)(data[offset++] << 8);

                col.Size = data[offset++];
                col.Size += (ushort)(data[offset++] << 8);

                var nameLen = data[offset++];
                for (var i = 0; i < nameLen; ++i)
                    col.Name += ((char)data[offset++]).ToString();

                _Columns.Add(col);
            }
        }

        private byte[] ToArray()
        {
            return new byte[]
            {
                _flags,

                (byte)_blockSize,
                (byte)(_blockSize >> 8),

                (byte)_iecTypeSize,
                (byte)(_iecTypeSize >> 8),

                _numColumns
            };
        }

        public bool HasFlag1 { get { return (_flags & 0x01) != 0; } }
        public bool HasFlag2 { get { return (_flags & 0x2) != 0; } }

        public bool HasFlag8 { get { return (_flags & 0x8) != 0; } }
        public bool HasFlag16 { get { return (_flags & 0x10) != 0; } }
        public byte SubType { get { return (byte)((_flags >> 2) & 0x3); } }

        public ushort ElementSize { get { return _blockSize; } }
        public ushort Alignment { get { return _unknown; } }
        /// <summary>
        /// Element count times element size, the full byte length of the block.
        /// </summary>
        public ushort TotalSize { get { return (ushort)(_iecTypeSize * _blockSize); } }
        public List<IecColumn> ColumnList { get { return _Columns; } }
    }

    public class IecColumn : GARDEZO.Core.Platform.Data.DataTable.IDataTableColumn
    {
        private ushort _iecType;
        private int _size;
        private string _name;

        public ushort IecType { get { return _iecType; } set { _iecType = value; } }
        public int Size { get { return _size; } set { _size = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        
        public Type DataType { get { return IecTypeTable.GetClrType(IecType); } }
    }
}
