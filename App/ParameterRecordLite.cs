/*
 * Same fields as ParameterRecord up to Version, without Revision and Id. The two are separate
 * struct types, so a value of one does not convert to the other implicitly.
 */
namespace App
{
    using System;

    internal struct ParameterRecordLite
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
    }
}
