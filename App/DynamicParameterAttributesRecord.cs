using System.Text;
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    /// <summary>
    /// The limit width is not stored in the record, so the caller must pass it; a wrong width
    /// shifts every field after the limits.
    /// </summary>
    public class DynamicParameterAttributesRecord : ProtocolMessageBase, IDynamicParameterAttributes
    {
        private readonly int limitLength;

        internal DynamicParameterAttributesRecord(int limitSize, byte[] data = null, int startIndex = 0,
            bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
            limitLength = limitSize;
        }

        /// <summary>
        ///     Error code of this parameter
        /// </summary>
        public ParameterError Error
        {
            get { return (ParameterError) EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }

        /// <summary>
        ///     Defines the parameter type: Integer, UnsignedInteger, Float etc.
        ///     Check this property to which value the Min and Max Limit should be cast
        /// </summary>
        public ParameterAccess ParameterAccess
        {
            get { return (ParameterAccess) EndianBitConverter.ReadByte(payload, offset + 1, isEncoded); }
        }

        /// <summary>
        ///     spcifies the minimum limit for a parameter with floating point resolution
        /// </summary>
        public byte[] ParameterMinLimit
        {
            // The limits come back as raw bytes because their type depends on ParameterAccess.
            get { return EndianBitConverter.GetSubArray(payload, offset + 2, limitLength); }
        }

        /// <summary>
        ///     specifies the maximum limit for a parameter with floating point resolution
        /// </summary>
        public byte[] ParameterMaxLimit
        {
            // The max limit follows the min directly, so both share the same width.
            get { return EndianBitConverter.GetSubArray(payload, offset + 2 + limitLength, limitLength); }
        }

        private byte UnitTextByteLength
        {
            // The unit length counts characters; doubling it as a byte caps the result, so 128 or
            // more characters wrap around.
            get { return (byte) (EndianBitConverter.ReadByte(payload, offset + 2 + 2*limitLength, isEncoded)*2); }
        }

        /// <summary>
        ///     Specifies the text of the physical unit in which the data is specified (e.g. MWh, %, V, A. Hz)
        /// </summary>
        public string UnitText
        {
            // Text starts one byte past the length byte, at 3 + 2*limit; with 4-byte limits that
            // is offset 11.
            get { return Encoding.Unicode.GetString(payload, offset + 3 + 2*limitLength, (int) UnitTextByteLength); }
        }

        internal int EncodedLength
        {
            // Error, access and the length byte make 3; with 4-byte limits and the unit "Hz" this
            // is 3 + 8 + 4 = 15.
            get { return 3 + 2*limitLength + UnitTextByteLength; }
        }
    }
}
