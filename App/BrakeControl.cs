/*
 * Maps an 8-byte brake control record inside a payload array onto typed properties that read and
 * write it in place through EndianBitConverter, honouring the isEncoded flag on each call. Order
 * and OutputSelect occupy bytes 0 and 1, Speed is a 16-bit value at 2, and T1 is a 32-bit value at
 * 4, so the fields fill the block with no gaps.
 */
using GARDEZO.Core.Safety.Container;
using GARDEZO.Core.Safety.Container.Functions;
using System;

namespace App
{
    public class BrakeControl : ProtocolMessageBase, ISBC
    {
        /// <summary>
        /// No range check is made here; offset + 7 must lie within payload for T1 to reach its last
        /// byte.
        /// </summary>
        internal BrakeControl(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        /// <summary>
        /// Accepted memory size
        /// </summary>
        internal const int BlockSize = 8;

        internal int BaseOffset
        {
            get
            {
                return offset;
            }
        }

        /// <summary>
        /// Get or set the Order
        /// </summary>
        public byte Order
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Output Select
        /// </summary>
        public byte OutputSelect
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 1, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Speed
        /// </summary>
        public UInt16 Speed
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 2, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 2, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the T1
        /// </summary>
        public UInt32 T1
        {
            get
            {
                // T1 covers offset + 4 to offset + 7, the final bytes of the block, so widening
                // any earlier field means moving T1 and raising BlockSize.
                return EndianBitConverter.ReadUInt32(payload, offset + 4, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 4, value, isEncoded);
            }
        }
    }
}
