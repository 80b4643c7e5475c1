/*
 * Maps a 20-byte output configuration record inside a payload array onto properties that read and
 * write it in place through EndianBitConverter, passing the isEncoded flag on each call. The first
 * four bytes hold two group selectors and two logic selectors, and the remaining sixteen bytes
 * hold eight 16-bit group values laid back to back. No values are cached, so each get reflects
 * what is currently in the buffer and each set changes it immediately.
 */
using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
    public class OutputSettings : ProtocolMessageBase, IOutput
    {
        /// <summary>
        /// Adds no range check; offset + 19 must lie within payload for the Group8 accessors to
        /// reach their bytes.
        /// </summary>
        internal OutputSettings(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
        }

        #region const

        /// <summary>
        /// Accepted memory size
        /// </summary>
        internal const int BlockSize = 20;

        #endregion

        #region properties

        /// <summary>
        /// Returns the offset given at construction, the start of this record's 20 bytes within
        /// payload.
        /// </summary>
        internal int BaseOffset
        {
            get
            {
                return offset;
            }
        }

        /// <summary>
        /// Get or set the Group Select 1
        /// </summary>
        public byte GroupSelect1
        {
            get
            {
                // The four single-byte selectors occupy offsets 0 to 3 in the order group 1, group
                // 2, logic 1, logic 2, so they are grouped by kind rather than by number.
                return EndianBitConverter.ReadByte(payload, offset, isEncoded);
            }
            set
            {
                // Each setter writes only its own byte or bytes, leaving neighbouring fields in
                // the block unchanged.
                EndianBitConverter.WriteByte(payload, offset, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group Select 2
        /// </summary>
        public byte GroupSelect2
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
        /// Get or set the Logic Select 1
        /// </summary>
        public byte LogicSelect1
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Logic Select 2
        /// </summary>
        public byte LogicSelect2
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 1
        /// </summary>
        public ushort Group1
        {
            get
            {
                // Group n sits at offset + 2 + 2n and takes two bytes, so Group1 is at offset + 4
                // and Group8 at offset + 18.
                return EndianBitConverter.ReadUInt16(payload, offset + 4, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 4, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 2
        /// </summary>
        public ushort Group2
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 6, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 6, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 3
        /// </summary>
        public ushort Group3
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 8, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 8, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 4
        /// </summary>
        public ushort Group4
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 10, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 10, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 5
        /// </summary>
        public ushort Group5
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 12, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 12, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 6
        /// </summary>
        public ushort Group6
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 14, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 14, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 7
        /// </summary>
        public ushort Group7
        {
            get
            {
                return EndianBitConverter.ReadUInt16(payload, offset + 16, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 16, value, isEncoded);
            }
        }

        /// <summary>
        /// Get or set the Group 8
        /// </summary>
        public ushort Group8
        {
            get
            {
                // Group8 ends at offset + 19, the last byte covered by BlockSize 20; adding
                // another group would mean raising BlockSize.
                return EndianBitConverter.ReadUInt16(payload, offset + 18, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 18, value, isEncoded);
            }
        }

        #endregion
    }
}
