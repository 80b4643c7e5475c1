/*
 * Reads seven flags from bits 0 to 6 of one status byte through StatusBitsBase.GetBit, and bit 7
 * is not exposed. Bits 0 to 4 follow the order of SfStatus2, SfStatus4 and SfStatus6.
 */
namespace App
{
    public class SfStatus8 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus8
    {
        internal SfStatus8(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        public bool SdiPlusReached { get { return GetBit((int)0); } }

        public bool SdiMinusReached { get { return GetBit((int)1); } }

        public bool SsmReached { get { return GetBit((int)2); } }

        public bool SmsReached { get { return GetBit((int)3); } }

        public bool SarReached { get { return GetBit((int)4); } }

        public bool SosReached { get { return GetBit((int)5); } }

        public bool SbcReached { get { return GetBit((int)6); } }
    }
}
