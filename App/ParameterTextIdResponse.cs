using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using System;

namespace App
{
    /// <summary>
    /// Byte indices 0 to 4 make up the Parameter Text ID Response.
    /// </summary>
    public class ParameterTextIdResponse : ProtocolMessageBase, IParameterTextIdResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTextIdResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterTextIdResponse(Byte[] bytes, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy)
        {
        }

        /// <summary>
        /// Only the error byte is sent on failure; on success it is followed by two 16 bit ids, 1 +
        /// 2 + 2 = 5 bytes.
        /// </summary>
        internal int ResponseLength { get { if (ErrorCode != ParameterError.NoError) { return 1; } else { return 5; } } }

        /// <summary>
        /// Gets the Error
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public ParameterError ErrorCode { get { return (ParameterError)EndianBitConverter.ReadByte(payload, offset, isEncoded); } }

        /// <summary>
        /// Gets the text identifier aka Language Index of the Parameter Text requested.
        /// </summary>
        /// <value>
        /// The text identifier.
        /// </value>
        public UInt16 TextId { get { return EndianBitConverter.ReadUInt16(payload, offset + 1, isEncoded); } }

        /// <summary>
        /// Gets the help text identifier.
        /// </summary>
        /// <value>
        /// The help text identifier.
        /// </value>
        public UInt16 HelpTextId { get { return EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded); } }
    }
}
