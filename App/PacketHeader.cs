/*
 * Abstract base for a packet header that reads and writes its tag, kind and payload-length fields
 * directly in the base-class buffer at offset, passing isEncoded to every conversion. When create
 * is set, the constructor writes a new header into that buffer; otherwise it checks the stored tag
 * and throws if it does not match.
 */
#region Using Directives

using System;

#endregion

namespace App
{
    public abstract class PacketHeader : ProtocolMessageBase
    {
        protected const int HeaderLength = 16;
        protected const ushort Revision = 2;
        internal MenuItemKind KindValue;
        private const string Signature = "DVKT";
        private const int TagSize = 4;
        private const int KindOffset = 4;
        private const int KindSize = 2;
        private const int LengthOffset = 6;
        private const int LengthSize = 2;
        protected const int TimestampSize = 8;
        protected const int ChecksumSize = 8;

        internal abstract ushort Version { get; set; }

        internal abstract Guid SessionId { get; set; }

        internal PacketHeader(MenuItemKind kind, byte[] data, int dataOffset, bool encoded, bool create = false)
            : base(data, dataOffset, encoded)
        {
            if (create)
            {
                Kind = kind;
                KindValue = kind;
                // The length is data.Length minus 8, so a 24-byte array gives 16. Convert.ToUInt16
                // throws OverflowException when data is shorter than 8 bytes or longer than 65543.
                PayloadLength = Convert.ToUInt16(data.Length - 8);
                Tag = EncodedStrings.DecodeString(91235);
                return;
            }

            // Parsing fails with a plain Exception when the four tag bytes differ from the string
            // decoded for the signature.
            if (Tag != EncodedStrings.DecodeString(91235))
                throw new Exception(string.Format(EncodedStrings.DecodeString(91244), EndianBitConverter.ReadCString(data, 0, TagSize)));

            // Parsed headers set KindValue from the kind read from the buffer.
            KindValue = Kind;
        }

        internal string Tag
        {
            get { return EndianBitConverter.ReadCString(payload, offset, TagSize); }
            set { EndianBitConverter.WriteString(payload, offset, value, TagSize, false); }
        }

        internal MenuItemKind Kind
        {
            get { return (MenuItemKind)EndianBitConverter.ReadUInt16(payload, offset + KindOffset, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + KindOffset, (ushort)value, isEncoded); }
        }

        protected ushort PayloadLength
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + LengthOffset, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + LengthOffset, value, isEncoded); }
        }

        /// <summary>
        /// Returns the buffer reference itself, so writes through it change what Tag, Kind and
        /// PayloadLength read.
        /// </summary>
        internal byte[] RawBytes
        {
            get { return payload; }
        }
    }
}
