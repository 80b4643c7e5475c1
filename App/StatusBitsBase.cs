/*
 * Serves as the base for the one-byte status views: it holds the byte's position and reads a
 * single bit of it on demand.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public class StatusBitsBase : ProtocolMessageBase
    {
        internal const int StatusLayoutId = 1;

        /// <summary>
        /// Null data is replaced by a new one-byte zero array, and the offset is forced to 0, so an
        /// instance built without a buffer reads every bit as false.
        /// </summary>
        internal StatusBitsBase(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data ?? new byte[1], data == null ? 0 : offset, isEncoded)

        { }

        private byte StatusByte { get { return EndianBitConverter.ReadByte(this.payload, this.offset, this.isEncoded); } }

        /// <summary>
        /// Only indices 0 to 7 can return true. An index of 8 or higher masks away the whole byte
        /// and gives false.
        /// </summary>
        protected bool GetBit(int bitIndex)
        {
            return (this.StatusByte & (1 << bitIndex)) != 0;
        }
    }
}
