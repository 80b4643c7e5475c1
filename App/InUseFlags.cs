/*
 * Treats a two-byte word in an inherited payload array as twelve named on/off flags, bit 0 through
 * bit 11. Each flag property passes its bit number to ReadBit or WriteBit. Those helpers go
 * through the private RawFlags property, which reads or writes the whole word via
 * EndianBitConverter with the inherited isEncoded flag. Setting one flag is therefore a read of
 * the word, a change to one bit and a write back of all 16 bits.
 */
using GARDEZO.Core.Safety.Container;

namespace App
{
    public partial class InUseFlags : ProtocolMessageBase, IInUse
    {
        internal InUseFlags(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        internal const int ByteLength = 2;

        #region Members

        /// <summary>
        /// Every flag access goes through this whole-word property, so each set costs one read and
        /// one write of both bytes; bits 12 to 15 have no named property but WriteBit carries them
        /// through unchanged.
        /// </summary>
        private ushort RawFlags { get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); } set { EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded); } }

        public bool STO
        {
            get
            {
                return ReadBit(0);
            }
            set
            {
                WriteBit(value, 0);
            }
        }
        public bool SS1
        {
            get
            {
                return ReadBit(1);
            }
            set
            {
                WriteBit(value, 1);
            }
        }
        public bool SS2
        {
            get
            {
                return ReadBit(2);
            }
            set
            {
                WriteBit(value, 2);
            }
        }
        public bool SQS
        {
            get
            {
                return ReadBit(3);
            }
            set
            {
                WriteBit(value, 3);
            }
        }
        public bool SOS
        {
            get
            {
                return ReadBit(4);
            }
            set
            {
                WriteBit(value, 4);
            }
        }
        public bool SBC
        {
            get
            {
                return ReadBit(5);
            }
            set
            {
                WriteBit(value, 5);
            }
        }
        public bool SLS
        {
            get
            {
                return ReadBit(6);
            }
            set
            {
                WriteBit(value, 6);
            }
        }
        public bool SSR
        {
            get
            {
                return ReadBit(7);
            }
            set
            {
                WriteBit(value, 7);
            }
        }
        public bool SMS
        {
            get
            {
                return ReadBit(8);
            }
            set
            {
                WriteBit(value, 8);
            }
        }
        public bool SSM
        {
            get
            {
                return ReadBit(9);
            }
            set
            {
                WriteBit(value, 9);
            }
        }
        public bool SAR
        {
            get
            {
                return ReadBit(10);
            }
            set
            {
                WriteBit(value, 10);
            }
        }
        public bool SDI
        {
            get
            {
                return ReadBit(11);
            }
            set
            {
                WriteBit(value, 11);
            }
        }

        /// <summary>
        /// Helper: Store a bit by bit number in the 16 bit structure value.
        /// </summary>
        /// <param name="value">The value for the bit.</param>
        /// <param name="position">The position of the bit.</param>
        private void WriteBit(bool value, int position)
        {
            // Example: with RawFlags 0x0001, setting SLS (bit 6) ORs in 0x0040 and stores 0x0041,
            // leaving the other bits as they were.
            if (value)
            {
                RawFlags = (ushort)(RawFlags | (1 << position));
            }
            else
            {
                // The mask ~(1 << position) is a negative int, but ANDing it with the 16-bit word
                // yields 0 to 65535, so the cast back to ushort loses nothing; from 0x0041,
                // clearing bit 6 gives 0x0001.
                RawFlags = (ushort)(RawFlags & ~((1) << position));
            }
        }

        /// <summary>
        /// Helper: Reads a bit.
        /// </summary>
        /// <param name="position">The position that should be read.</param>
        /// <returns>The value of the bit</returns>
        private bool ReadBit(int position)
        {
            // The AND is nonzero only when the requested bit is set, whatever the other bits hold.
            return ((RawFlags & (1 << position)) != 0);
        }
        #endregion
    }
}
