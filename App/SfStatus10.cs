/*
 * Reads eight flags from bits 0 to 7 of one status byte through StatusBitsBase.GetBit. With the
 * default null data, the base substitutes a zero byte, and every flag reads false.
 */
namespace App
{
    public class SfStatus10 : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.ISfStatus10
    {
        internal SfStatus10(byte[] data = null, int offset = 0, bool isEncoded = false) : base(data, offset, isEncoded)
        { }

        
        /// <summary>
        /// Example: a status byte of 0x81 sets this flag and ResetRequestedDrive.
        /// </summary>
        public bool AcknowledgeRequestedDin { get { return GetBit((int)0); } }

        public bool AcknowledgeRequestedPlc { get { return GetBit((int)1); } }

        public bool AcknowledgeRequestedDrive { get { return GetBit((int)2); } }

        public bool Ss1RampSelected { get { return GetBit((int)3); } }

        public bool Ss2RampSelected { get { return GetBit((int)4); } }

        public bool ResetRequestedDin { get { return GetBit((int)5); } }

        public bool ResetRequestedPlc { get { return GetBit((int)6); } }

        public bool ResetRequestedDrive { get { return GetBit((int)7); } }
    }
}
