/*
 * Reads eight flags from bits 0 to 7 of one status byte through StatusBitsBase.GetBit. The bit
 * order matches the one SfStatus1 and SfStatus5 use for their matching names.
 */
namespace App
{
    public class SfStatus3 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus3
    {
        internal SfStatus3(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        /// <summary>
        /// Example: a byte of 0x03 makes this flag and Ss1RequestedPlc true.
        /// </summary>
        public bool StoRequestedPlc { get { return GetBit((int)0); } }

        public bool Ss1RequestedPlc { get { return GetBit((int)1); } }

        public bool Ss2RequestedPlc { get { return GetBit((int)2); } }

        public bool SqsRequestedPlc { get { return GetBit((int)3); } }

        public bool SsrRequestedPlc { get { return GetBit((int)4); } }

        public bool Sls1RequestedPlc { get { return GetBit((int)5); } }

        public bool Sls2RequestedPlc { get { return GetBit((int)6); } }

        public bool Sls3RequestedPlc { get { return GetBit((int)7); } }
    }
}
