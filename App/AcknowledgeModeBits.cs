/*
 * Exposes a 16-bit word in the payload, at the message offset, as eleven flags on bits 0 through
 * 10, each readable and writable. Every getter and setter goes through ModeWord, which reads or
 * writes the whole word with EndianBitConverter using the instance's isEncoded setting. A flag
 * change is therefore a read-modify-write that leaves the other fifteen bits as they were.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public class AcknowledgeModeBits : ProtocolMessageBase, IAcknowledgeMode
    {
        internal AcknowledgeModeBits(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        internal const int AckLayoutId = 2;

        /// <summary>
        /// Gives internal callers the position of the mode word within the payload.
        /// </summary>
        internal int DataOffset { get { return this.offset; } }

        /// <summary>
        /// Nothing is cached: every access reads the bytes again, so the flags follow the current
        /// payload contents.
        /// </summary>
        private ushort ModeWord
        {
            get { return EndianBitConverter.ReadUInt16(this.payload, this.offset, this.isEncoded); }
            set { EndianBitConverter.WriteUInt16(this.payload, this.offset, value, this.isEncoded); }
        }

        public bool Start {
            get { return GetBit(0); }
            set { SetBit(value, 0); }
        }

        public bool STO {
            get { return GetBit(1); }
            set { SetBit(value, 1); }
        }

        public bool SS1 {
            get { return GetBit(2); }
            set { SetBit(value, 2); }
        }

        public bool SS2 {
            get { return GetBit(3); }
            set { SetBit(value, 3); }
        }

        public bool SQS {
            get { return GetBit(4); }
            set { SetBit(value, 4); }
        }

        public bool SLS {
            get { return GetBit(5); }
            set { SetBit(value, 5); }
        }

        public bool SSR {
            get { return GetBit(6); }
            set { SetBit(value, 6); }
        }

        public bool SMS {
            get { return GetBit(7); }
            set { SetBit(value, 7); }
        }

        public bool SSM {
            get { return GetBit(8); }
            set { SetBit(value, 8); }
        }

        public bool SAR {
            get { return GetBit(9); }
            set { SetBit(value, 9); }
        }

        public bool SDI {
            get { return GetBit(10); }
            set { SetBit(value, 10); }
        }

        /// <summary>
        /// Example: with word 0x0005, value true and bitIndex 1 give 0x0007, and then value false
        /// and bitIndex 0 give 0x0006. The ushort casts are needed because the bit operators yield
        /// int.
        /// </summary>
        private void SetBit(bool value, int bitIndex)
        {
            if (value)
            {
                this.ModeWord = (ushort)(this.ModeWord | (1 << bitIndex));
            }
            else
            {
                this.ModeWord = (ushort)(this.ModeWord & ~(1 << bitIndex));
            }
        }

        private bool GetBit(int bitIndex)
        {
            return (this.ModeWord & (1 << bitIndex)) != 0;
        }
    }
}
