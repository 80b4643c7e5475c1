/*
 * Reads five flags from bits 0 to 4 of one status byte through StatusBitsBase.GetBit, in the same
 * order as SfStatus2 and SfStatus6. The upper three bits are ignored.
 */
namespace App
{
    public class SfStatus4 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus4
    {
        internal SfStatus4(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        public bool SdiPlusRequestedPlc { get { return GetBit((int)0); } }

        public bool SdiMinusRequestedPlc { get { return GetBit((int)1); } }

        public bool SsmRequestedPlc { get { return GetBit((int)2); } }

        public bool SmsRequestedPlc { get { return GetBit((int)3); } }

        public bool SarRequestedPlc { get { return GetBit((int)4); } }
    }
}
