/*
 * Base for messages that hold a payload array, a start offset and an encoded flag, all fixed at
 * construction and readable by subclasses.
 */
namespace App
{
    public  abstract class ProtocolMessageBase
    {
        protected readonly byte [] payload;
        protected readonly bool isEncoded;
        protected readonly int offset;

        protected ProtocolMessageBase(byte [] payload=null, int offset=0, bool isEncoded=false)
        {
            // The array reference is stored as given, and with this constructor it can stay null.
            this.payload = payload;
            this.isEncoded = isEncoded;
            this.offset = offset;
        }

        /// <summary>
        /// Without payload a zeroed buffer of length bytes is made.
        /// </summary>
        protected ProtocolMessageBase(byte[] payload, int offset, int length, bool isEncoded)
            : this(payload ?? new byte[length], offset, isEncoded)
        {
        }

    }
}
