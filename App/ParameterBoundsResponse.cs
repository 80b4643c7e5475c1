using System;

namespace App
{
    /// <summary>
    /// Parameter record followed by the minimum and maximum value.
    /// </summary>
    public class ParameterBoundsResponse : CommandParameterResponseRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterBoundsResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterBoundsResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// The 'new' hides the base length, so a call through a CommandParameterResponseRecord
        /// reference gets the base size instead. Minimum and maximum add 2 + 2 bytes.
        /// </summary>
        internal new int FixedLength { get { return CommandParameterResponseRecord.FixedLength + 2 + 2; } }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        public UInt16 Minimum { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength, isEncoded); } }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        public UInt16 Maximum { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 2, isEncoded); } }
    }
}
