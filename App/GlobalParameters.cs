/*
 * Presents a 50-byte block of global safety settings held in a payload array as typed properties.
 * Two sub-structures, the in-use flags at the block start and the acknowledge mode bits at offset
 * 4, are built once in the constructor as separate objects given the same payload and isEncoded
 * flag. Every other property reads or writes its bytes on demand through EndianBitConverter.
 * Single bytes at 2, 3, 6 and 7 sit around the acknowledge mode, a 16-bit zero speed follows at 8,
 * and two groups of five 32-bit ramp values fill offsets 10 through 49.
 */
using GARDEZO.Core.Safety.Container;
using GARDEZO.Core.Safety.Container.Functions;
using System;

namespace App
{
    public class GlobalParameters : ProtocolMessageBase, IGlobalParameter
    {
        /// <summary>
        /// The caller must supply an offset with at least BlockSize bytes after it; no range check
        /// is done here before the sub-objects are created.
        /// </summary>
        internal GlobalParameters(byte[] payload, int offset, bool isEncoded)
            : base(payload, offset, isEncoded)
        {
            // Both sub-objects are positioned relative to this block's offset, so if the layout
            // changes, the offsets passed here must move together with the byte properties around
            // them.
            this.SfInUse = new InUseFlags(payload, offset, isEncoded);
            this.AcknowledgeMode = new AcknowledgeModeBits(payload, offset + 4, isEncoded);
        }

        #region const

        /// <summary>
        /// Accepted memory size
        /// </summary>
        internal const int BlockSize = 50;
        #endregion

        #region Fields

        /// <summary>
        /// Assigned only in the constructor through private setters, so the same instance is
        /// returned for the life of this object.
        /// </summary>
        private IInUse mSfInUse;
        private IAcknowledgeMode mAcknowledgeMode;

        #endregion

        #region properties

        internal int BaseOffset
        {
            get
            {
                return offset;
            }
        }

        /// <summary>
        /// Safety IN Use
        /// </summary>
        public IInUse SfInUse
        {
            get
            {
                return mSfInUse;
            }
            private set
            {
                this.mSfInUse = value;
            }
        }

        /// <summary>
        /// Acknowledge Input Select
        /// </summary>
        public byte AcknowledgeInputSelect
        {
            get
            {
                // No plain property here reads offsets 0, 1, 4 or 5; those positions are reached
                // only through the sub-objects built at offset and offset + 4.
                return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);
            }
        }

        /// <summary>
        /// Acknowledge Drive
        /// </summary>
        public byte AcknowledgeDrive
        {
            get
            {
                // AcknowledgeDrive at offset + 3 is the last plain byte before the acknowledge
                // mode sub-object begins at offset + 4.
                return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded);
            }
        }

        /// <summary>
        /// Acknowledge Mode
        /// </summary>
        public IAcknowledgeMode AcknowledgeMode
        {
            get
            {
                return mAcknowledgeMode;
            }
            private set
            {
                this.mAcknowledgeMode = value;
            }
        }

        /// <summary>
        /// Reset Input Select
        /// </summary>
        public byte ResetInputSelect
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 6, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 6, value, isEncoded);
            }
        }

        /// <summary>
        /// Reset Drive
        /// </summary>
        public byte ResetDrive
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 7, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteByte(payload, offset + 7, value, isEncoded);
            }
        }

        /// <summary>
        /// Zero Speed
        /// </summary>
        public UInt16 ZeroSpeed
        {
            get
            {
                // ZeroSpeed is 16 bits wide, which is why the first ramp value starts at offset +
                // 10 rather than at a multiple of four; positions are byte indexes, not aligned
                // slots.
                return EndianBitConverter.ReadUInt16(payload, offset + 8, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt16(payload, offset + 8, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 1 Speed
        /// </summary>
        public UInt32 Ramp1Speed
        {
            get
            {
                // Ramp 1 uses five consecutive 32-bit values at 10, 14, 18, 22 and 26: speed, then
                // acceleration time minimum and maximum, then deceleration time minimum and
                // maximum.
                return EndianBitConverter.ReadUInt32(payload, offset + 10, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 10, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 1 Acc Time Min
        /// </summary>
        public UInt32 Ramp1AccTimeMin
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 14, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 14, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 1 Acc Time Max
        /// </summary>
        public UInt32 Ramp1AccTimeMax
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 18, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 18, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 1 Dec Time Min
        /// </summary>
        public UInt32 Ramp1DecTimeMin
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 22, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 22, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 1 Dec Time Max
        /// </summary>
        public UInt32 Ramp1DecTimeMax
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 26, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 26, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 2 Speed
        /// </summary>
        public UInt32 Ramp2Speed
        {
            get
            {
                // Ramp 2 repeats the Ramp 1 layout 20 bytes later, so each Ramp 2 offset equals
                // its Ramp 1 counterpart plus 20, for example 14 + 20 = 34 for the acceleration
                // minimum.
                return EndianBitConverter.ReadUInt32(payload, offset + 30, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 30, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 2 Acc Time Min
        /// </summary>
        public UInt32 Ramp2AccTimeMin
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 34, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 34, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 2 Acc Time Max
        /// </summary>
        public UInt32 Ramp2AccTimeMax
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 38, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 38, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 2 Dec Time Min
        /// </summary>
        public UInt32 Ramp2DecTimeMin
        {
            get
            {
                return EndianBitConverter.ReadUInt32(payload, offset + 42, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 42, value, isEncoded);
            }
        }

        /// <summary>
        /// Ramp 2 Dec Time Max
        /// </summary>
        public UInt32 Ramp2DecTimeMax
        {
            get
            {
                // The last field covers offset + 46 to offset + 49, so BlockSize 50 is exactly one
                // past its final byte.
                return EndianBitConverter.ReadUInt32(payload, offset + 46, isEncoded);
            }
            set
            {
                EndianBitConverter.WriteUInt32(payload, offset + 46, value, isEncoded);
            }
        }

        #endregion
    }
}
