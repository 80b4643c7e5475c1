using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// The fields lie two bytes apart, but only the first byte of each is read.
    /// </summary>
    public class VariableUnitDefinition : ProtocolMessageBase, IVariableUnitDefinition
    {
        public VariableUnitDefinition(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Byte index name of unit
        /// </summary>
        public ushort UnitString => EndianBitConverter.ReadByte(this.payload, this.offset, this.isEncoded);

        /// <summary>
        /// Read for current variable: conversion[unit]= (value+yoffset) * xfactor ... write conversion[0-residence]
        /// </summary>
        public ushort Conversion => EndianBitConverter.ReadByte(this.payload, this.offset + 2, this.isEncoded);

        /// <summary>
        /// Unit index
        /// </summary>
        public ushort Index => EndianBitConverter.ReadByte(this.payload, this.offset + 4, this.isEncoded);
    }
}
