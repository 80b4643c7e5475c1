#region

using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.Wizard;

#endregion

namespace App
{
    /// <summary>
    ///     Data model class for generic file header
    /// </summary>
    public class GenericFileHeader : ProtocolMessageBase, IGenericFileHeader
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="GenericFileHeader" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        internal GenericFileHeader(byte[] response = null, int offset = 0, bool containsCommand = true)
            : base(response, offset, containsCommand)
        {
        }

        /// <summary>
        ///     Gets the type.
        /// </summary>
        /// <value>
        ///     The type.
        /// </value>
        public FileType Type => (FileType) EndianBitConverter.ReadByte(payload, offset, isEncoded);

        /// <summary>
        ///     Gets the reserved1.
        /// </summary>
        /// <value>
        ///     The reserved1.
        /// </value>
        public byte Reserved1 => EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);

        /// <summary>
        ///     Gets the reserved2.
        /// </summary>
        /// <value>
        ///     The reserved2.
        /// </value>
        public byte Reserved2 => EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);

        /// <summary>
        ///     Gets the reserved3.
        /// </summary>
        /// <value>
        ///     The reserved3.
        /// </value>
        public byte Reserved3 => EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);

        /// <summary>
        ///     Gets the size.
        /// </summary>
        /// <value>
        ///     The size.
        /// </value>
        public uint Size => EndianBitConverter.ReadUInt32(payload, offset + 4, isEncoded);
    }
}
