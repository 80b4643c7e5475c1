/*
 * Reads eight flags from bits 0 to 7 of one status byte through StatusBitsBase.GetBit. Bits 0 to 5
 * hold the Din and Dout states, and bits 6 and 7 hold the two Ssm limit flags.
 */
namespace App
{
    public class SfStatus9 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus9
    {
        internal SfStatus9(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        /// <summary>
        /// Example: a byte of 0x41 makes Din1State and SsmAboveMaxLimit true.
        /// </summary>
        public bool Din1State { get { return GetBit((int)0); } }

        public bool Din2State { get { return GetBit((int)1); } }

        public bool Din3State { get { return GetBit((int)2); } }

        public bool Din4State { get { return GetBit((int)3); } }

        public bool Dout1State { get { return GetBit((int)4); } }

        public bool Dout2State { get { return GetBit((int)5); } }

        public bool SsmAboveMaxLimit { get { return GetBit((int)6); } }

        public bool SsmBelowMinLimit { get { return GetBit(7); } }
    }
}
