using System;

namespace App
{
    /// <summary>
    /// Parameter record followed by minimum, maximum, default and offset.
    /// </summary>
    public class ParameterExtendedInfoResponse : CommandParameterResponseRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterExtendedInfoResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterExtendedInfoResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// The 'new' hides the base length, so a call through a base reference gets the base size.
        /// Three 16 bit values and a 32 bit offset follow the record, 2 + 2 + 2 + 4 = 10 extra
        /// bytes, with the offset at record length + 6.
        /// </summary>
        internal new int FixedLength { get { return CommandParameterResponseRecord.FixedLength + 2 + 2 + 2 + 4; } }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public UInt16 Minimum { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength, isEncoded); } }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public UInt16 Maximum { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 2, isEncoded); } }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        public UInt16 Default { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 4, isEncoded); } }

        /// <summary>
        /// Gets the offset value.
        /// </summary>
        public int Offset { get { return EndianBitConverter.ReadInt32(payload, offset + CommandParameterResponseRecord.FixedLength + 6, isEncoded); } }
    }
}
