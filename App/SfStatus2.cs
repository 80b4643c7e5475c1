/*
 * Reads five flags from bits 0 to 4 of one status byte through StatusBitsBase.GetBit. Bits 5 to 7
 * are not exposed, so their values never affect these properties.
 */
namespace App
{
    public class SfStatus2 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus2
    {
        internal SfStatus2(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        public bool SdiPlusRequestedDin { get { return GetBit((int)0); } }

        public bool SdiMinusRequestedDin { get { return GetBit((int)1); } }

        public bool SsmRequestedDin { get { return GetBit((int)2); } }

        public bool SmsRequestedDin { get { return GetBit((int)3); } }

        public bool SarRequestedDin { get { return GetBit((int)4); } }
    }
}
