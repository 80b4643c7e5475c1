/*
 * Reads eight flags from bits 0 to 7 of one status byte through StatusBitsBase.GetBit. The bit
 * order is the same as in SfStatus1, SfStatus3 and SfStatus5.
 */
namespace App
{
    public class SfStatus7 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus7
    {
        internal SfStatus7(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        /// <summary>
        /// Example: a byte of 0x10 makes only SsrReached true.
        /// </summary>
        public bool StoReached { get { return GetBit((int)0); } }

        public bool Ss1Reached { get { return GetBit((int)1); } }

        public bool Ss2Reached { get { return GetBit((int)2); } }

        public bool SqsReached { get { return GetBit((int)3); } }

        public bool SsrReached { get { return GetBit((int)4); } }

        public bool Sls1Reached { get { return GetBit((int)5); } }

        public bool Sls2Reached { get { return GetBit((int)6); } }

        public bool Sls3Reached { get { return GetBit((int)7); } }
    }
}
