using System;

namespace App
{
    /// <summary>
    /// Parameter record followed by the default bound and the step size.
    /// </summary>
    public class ParameterStepsResponse : CommandParameterResponseRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterStepsResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterStepsResponse(Byte[] bytes = null, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy) { }

        /// <summary>
        /// The 'new' hides the base length, so a call through a CommandParameterResponseRecord
        /// reference gets the base size instead. Default bound and step size add 2 + 2 bytes.
        /// </summary>
        internal new int FixedLength { get { return CommandParameterResponseRecord.FixedLength + 2 + 2; } }

        /// <summary>
        /// Gets the default bound.
        /// </summary>
        public UInt16 DefaultBound { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength, isEncoded); } }

        /// <summary>
        /// Gets the step size.
        /// </summary>
        public UInt16 StepSize { get { return EndianBitConverter.ReadUInt16(payload, offset + CommandParameterResponseRecord.FixedLength + 2, isEncoded); } }
    }
}
