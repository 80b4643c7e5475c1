using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public abstract class CommandParameterResponseRecord : ProtocolMessageBase, ICommandParameterResponse
    {
        internal CommandParameterResponseRecord(byte[] data = null, int startIndex = 0, bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        /// <summary>
        /// Only the dialog state byte is fixed; a subclass adds whatever follows it.
        /// </summary>
        internal static int FixedLength
        {
            get { return 1; }
        }

        /// <summary>
        ///     Defines the current dialog state. If the dialog state is expanded during a data change (length of byte array is
        ///     greater then before), the length can be higher than specified in the response - in this case re-read this
        ///     parameter
        ///     See <see cref="DialogState" /> for mor details
        /// </summary>
        public byte DialogState
        {
            // Read at the record start, so any subclass field must begin at offset 1 or later.
            get { return EndianBitConverter.ReadByte(payload, offset, isEncoded); }
        }
    }
}
