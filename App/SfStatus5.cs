/*
 * Reads eight flags from bits 0 to 7 of one status byte through StatusBitsBase.GetBit. Every
 * getter reads the payload again instead of holding a copy.
 */
namespace App
{
    public class SfStatus5 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus5
    {
        internal SfStatus5(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }


        /// <summary>
        /// Example: a byte of 0xFF makes all eight flags true, and a byte of 0x00 makes them all
        /// false.
        /// </summary>
        public bool StoActivity { get { return GetBit((int)0); } }

        public bool Ss1Activity { get { return GetBit((int)1); } }

        public bool Ss2Activity { get { return GetBit((int)2); } }

        public bool SqsActivity { get { return GetBit((int)3); } }

        public bool SsrActivity { get { return GetBit((int)4); } }

        public bool Sls1Activity { get { return GetBit((int)5); } }

        public bool Sls2Activity { get { return GetBit((int)6); } }

        public bool Sls3Activity { get { return GetBit((int)7); } }
    }
}
