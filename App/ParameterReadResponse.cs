using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using System;

namespace App
{
    /// <summary>
    /// Read array bytes contain a data length (1 byte) <br />
    /// — followed by Error code (1 Byte)<br />
    /// — followed by Data Type (1 byte)<br />
    /// — followed by Parameter Data
    /// </summary>
    public class ParameterReadResponse : ProtocolMessageBase, IParameterReadResponse
    {
        /// <summary>
        /// The minumum length
        /// </summary>
        internal const int FixedLength = 3;
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterReadResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterReadResponse(Byte[] bytes, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy)
        {
        }

        /// <summary>
        /// Gets the length of the response.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public byte Length { get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); } }
        /// <summary>
        /// Gets the Error
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public ParameterError ErrorCode { get { return (ParameterError)EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); } }

        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <value>
        /// The data type.
        /// </value>
        public byte DataType { get { return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded); } }

        /// <summary>
        /// Gets the parameter message.
        /// </summary>
        /// <value>
        /// The parameter message.
        /// </value>
        public Byte[] MessageData { get { return EndianBitConverter.GetSubArray(payload, offset + 3, Length); } }
    }
}
