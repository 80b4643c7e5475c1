/*
 * Reads seven status flags from bits 0 to 6 of one payload byte through StatusBitsBase.GetBit. Bit
 * 7 is not exposed.
 */
namespace App
{
    public class ProfiSafeStatus : StatusBitsBase, GARDEZO.Core.Safety.Monitoring.IProfiSafeStatus
    {
        /// <summary>
        /// Unlike the SfStatus classes, isEncoded defaults to true here. With no data, every flag
        /// reads false.
        /// </summary>
        internal ProfiSafeStatus(byte[] data = null, int offset = 0, bool isEncoded = true)
            : base(data, offset, isEncoded)
        { }

        public bool IParOk { get { return GetBit(0); } }

        public bool VseInFault { get { return GetBit(1); } }

        public bool CommunicationCrcFault { get { return GetBit(2); } }

        public bool CommunicationWatchDogFault { get { return GetBit(3); } }

        public bool VseInFailState { get { return GetBit(4); } }

        public bool ToggleBit { get { return GetBit(5); } }

        public bool ConsecutiveNumberReset { get { return GetBit(6); } }
    }
}
