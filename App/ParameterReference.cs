using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Transport.DDCP.DataModel;
using System;

namespace App
{
    /// <summary>
    /// Byte indices 0 to 3 make up the Parameter Indices Header.
    /// </summary>
    public partial class ParameterReference : ProtocolMessageBase, IParameterReference, IFcReference
    {
        /// <summary>
        /// The binary length
        /// </summary>
        internal const int AsBinaryLength = 4;

        /// <summary>
        /// Kept outside the four wire bytes, so it is not part of AsBinary.
        /// </summary>
        private byte lastParameterIndex;

        /// <summary>
        /// Kept outside the four wire bytes, so it is not part of AsBinary.
        /// </summary>
        private bool allIndices;

        /// <summary>
        /// Held in a field rather than the payload, so AsBinary never carries it.
        /// </summary>
        private ushort type;
        /// <summary>
        /// A reference read from payload at offset; without payload a fresh four-byte reference.
        /// </summary>
        internal ParameterReference(byte[] payload, int offset, bool isEncoded)
            : base(payload ?? new byte[AsBinaryLength], payload == null ? 0 : offset, isEncoded)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterReference"/> class.
        /// </summary>
        /// <param name="parameterOrMenuNumber">The parameter or menu number.</param>
        /// <param name="parameterIndex">Index of the parameter.</param>
        /// <param name="parameterSetup">The parameter setup.</param>
        public ParameterReference(UInt16 parameterOrMenuNumber, Byte parameterIndex = 0, Byte parameterSetup = 0, UInt16 type = 0) : this(null, 0, true)
        {
            // The setters write into the payload created by the chained constructor, so these four
            // values end up in AsBinary.
            ParameterOrMenuNumber = parameterOrMenuNumber;
            ParameterIndex = parameterIndex;
            ParameterSetup = parameterSetup;
            Type = type;
        }

        /// <summary>
        /// Gets or sets the parameter menu number.
        /// </summary>
        /// <value>
        /// The parameter or menu number.
        /// </value>
        public UInt16 ParameterOrMenuNumber
        {
            // Bytes 0 and 1 of the four byte reference.
            get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); }
            private set { EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded); }
        }

        /// <summary>
        /// Gets or sets the parameter menu sub index.
        /// </summary>
        /// <value>
        /// The parameter index.
        /// </value>
        public Byte ParameterIndex
        {
            // Byte 2 of the reference.
            get { return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded); }
            private set { EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded); }
        }

        /// <summary>
        /// Gets the parameter setup.
        /// </summary>
        /// <value>
        /// The parameter setup.
        /// </value>
        public Byte ParameterSetup
        {
            // Byte 3 of the reference.
            get { return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded); }
            private set { EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded); }
        }

        /// <summary>
        /// Gets the last parameter index.
        /// </summary>
        /// <value>
        /// The last parameter index.
        /// </value>
        public Byte LastParameterIndex
        {
            // Plain field; nothing here ties it to ParameterIndex or the payload.
            get { return lastParameterIndex; }
            set { lastParameterIndex = value; }
        }

        /// <summary>
        /// Gets a value indicating whether to read [all parameter indices].
        /// </summary>
        /// <value>
        /// <c>true</c> if [all indices]; otherwise, <c>false</c>.
        /// </value>
        public Boolean AllIndices
        {
            // Plain field; only stored and returned here.
            get { return allIndices; }
            set { allIndices = value; }
        }

        /// <summary>
        /// Returns a copy of array entries from 0 to 3
        /// </summary>
        /// <value>
        /// The binary data.
        /// </value>
        public Byte[] AsBinary { get { return EndianBitConverter.GetSubArray(payload, offset, AsBinaryLength); } }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public UInt16 Type { get { return type; } set { type = value; } }
    }
}
