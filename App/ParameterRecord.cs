/*
 * Struct for one parameter record: a frame header and data block, then size and count fields,
 * signed scaling fields, a value type, a checksum and version fields. Copying it copies the
 * DataBlock2 by value, but the block's arrays stay shared.
 */
namespace App
{
    using System;

    internal struct ParameterRecord
    {
        public FrameHeader Header;
        public DataBlock2 Data;
        public uint Position;
        public uint Size;
        public uint Count;
        public uint Capacity;
        public sbyte Scale;
        public sbyte Precision;
        public sbyte Exponent;
        public sbyte Decimals;
        public sbyte Shift;
        public sbyte Sign;
        public byte Alignment;
        public LinkMode ValueType;
        public byte Padding;
        public uint Checksum;
        public ushort Version;
        public ushort Revision;
        public uint Id;
    }
}
