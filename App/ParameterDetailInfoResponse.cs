using System;

namespace App
{
    /// <summary>
    /// Parameter record followed by group, identifier, reserved field, precision and unit.
    /// </summary>
    public class ParameterDetailInfoResponse : CommandParameterResponseRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailInfoResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterDetailInfoResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// The 'new' hides the base length, so a call through a base reference gets the base size.
        /// Group, identifier and reserved field take 2 bytes each, then precision and unit 1 byte
        /// each: 8 extra bytes, with precision at record length + 6 and unit at + 7.
        /// </summary>
        internal new int FixedLength { get { return CommandParameterResponseRecord.FixedLength + 2 + 2 + 2 + 1 + 1; } }

        /// <summary>
        /// Gets the group.
        /// </summary>
        public UInt16 Group { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength, isEncoded); } }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public UInt16 Identifier { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 2, isEncoded); } }

        /// <summary>
        /// Gets the reserved field.
        /// </summary>
        public UInt16 Reserved { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 4, isEncoded); } }

        /// <summary>
        /// Gets the precision.
        /// </summary>
        public byte Precision { get { return EndianBitConverter.ReadByte(payload, offset + CommandParameterResponseRecord.FixedLength + 6, isEncoded); } }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        public byte Unit { get { return EndianBitConverter.ReadByte(payload, offset + CommandParameterResponseRecord.FixedLength + 7, isEncoded); } }
    }
}
