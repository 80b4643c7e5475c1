using System;

namespace App
{
    /// <summary>
    /// Parameter record followed by the lower and upper limit.
    /// </summary>
    public class ParameterOffsetsResponse : CommandParameterResponseRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterOffsetsResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterOffsetsResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// The 'new' hides the base length, so a call through a CommandParameterResponseRecord
        /// reference gets the base size instead. Lower and upper limit add 2 + 2 bytes.
        /// </summary>
        internal new int FixedLength { get { return CommandParameterResponseRecord.FixedLength + 2 + 2; } }

        /// <summary>
        /// Gets the lower limit.
        /// </summary>
        public UInt16 LowerLimit { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength, isEncoded); } }

        /// <summary>
        /// Gets the upper limit.
        /// </summary>
        public UInt16 UpperLimit { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 2, isEncoded); } }
    }
}
