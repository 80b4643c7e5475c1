/*
 * Reads eight flags, one for each bit of a single status byte, through StatusBitsBase.GetBit. Each
 * getter reads the byte again, so the values track the payload.
 */
namespace App
{
    public class SfStatus1 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus1
    {
        internal SfStatus1(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        { }

        
        /// <summary>
        /// The (int) casts change nothing. For example, a byte of 0x21 makes this flag and
        /// Sls1RequestedDin true and leaves the rest false.
        /// </summary>
        public bool StoRequestedDin { get { return GetBit((int)0); } }

        public bool Ss1RequestedDin { get { return GetBit((int)1); } }

        public bool Ss2RequestedDin { get { return GetBit((int)2); } }

        public bool SqsRequestedDin { get { return GetBit((int)3); } }

        public bool SsrRequestedDin { get { return GetBit((int)4); } }

        public bool Sls1RequestedDin { get { return GetBit((int)5); } }

        public bool Sls2RequestedDin { get { return GetBit((int)6); } }

        public bool Sls3RequestedDin { get { return GetBit((int)7); } }
    }
}
