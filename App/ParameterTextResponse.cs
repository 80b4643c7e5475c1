using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;
using System;
using System.Text;

namespace App
{
    /// <summary>
    /// Parameter Text Response: error code, text length, text, help text length, help text.
    /// </summary>
    public class ParameterTextResponse : ProtocolMessageBase, IParameterTextResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterTextResponse"/> class.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        /// <param name="offset">The offset.</param>
        internal ParameterTextResponse(Byte[] bytes, int offset = 0, Boolean makeCopy = true) : base(bytes, offset, makeCopy)
        {
        }

        /// <summary>
        /// Error byte, text length byte, text, 16 bit help length, help text. For example 3 text
        /// chars and 4 help chars give 2 + 6 + 8 + 2 = 18 bytes.
        /// </summary>
        internal int ResponseLength { get { if (ErrorCode != ParameterError.NoError) { return 1; } else { return 2 + TextLength * 2 + HelpTextLength * 2 + 2; } } }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public ParameterError ErrorCode { get { return (ParameterError)EndianBitConverter.ReadByte(payload, offset, isEncoded); } }

        /// <summary>
        /// Counts characters, not bytes; each character takes two bytes, so at most 255 characters.
        /// </summary>
        private byte TextLength { get { return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); } }

        /// <summary>
        /// Gets the text.
        /// Each character takes up two bytes, with the low order byte first.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public String Text { get { return Encoding.Unicode.GetString(payload, offset + 2, TextLength * 2); } }

        /// <summary>
        /// The help length sits right after the text, so its position shifts with TextLength.
        /// </summary>
        private ushort HelpTextLength { get { return EndianBitConverter.ReadUInt16(payload, offset + 2 + TextLength * 2, isEncoded); } }

        /// <summary>
        /// Gets the help text.
        /// </summary>
        /// <value>
        /// The help text.
        /// </value>
        public String HelpText { get { return Encoding.Unicode.GetString(payload, offset + 2 + TextLength * 2 + 2, HelpTextLength * 2); } }
    }
}
