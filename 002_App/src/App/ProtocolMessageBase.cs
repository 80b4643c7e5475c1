namespace App
{
    /// <summary>
    /// Holds a payload with a start offset and an encoded flag; fields are fixed after
    /// construction.
    /// </summary>
    public  abstract class ProtocolMessageBase
    {
        protected readonly byte [] payload;
        protected readonly bool isEncoded;
        protected readonly int offset;

        protected ProtocolMessageBase(byte [] payload=null, int offset=0, bool isEncoded=false)
        {
            this.payload = payload;
            this.isEncoded = isEncoded;
            this.offset = offset;
        }

    }
}
