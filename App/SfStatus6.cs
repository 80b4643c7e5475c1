/*
 * Reads five flags from bits 0 to 4 of one status byte through StatusBitsBase.GetBit. A byte of
 * 0xE0 therefore reads as all false.
 */
namespace App
{
    public class SfStatus6 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus6
    {
        internal SfStatus6(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        public bool SdiPlusActivity { get { return GetBit((int)0); } }

        public bool SdiMinusActivity { get { return GetBit((int)1); } }

        public bool SsmActivity { get { return GetBit((int)2); } }

        public bool SmsActivity { get { return GetBit((int)3); } }

        public bool SarActivity { get { return GetBit((int)4); } }
    }
}
