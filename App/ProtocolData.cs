/*
 * Decodes and encodes parts of a legacy parameter telegram and builds a short file reply.
 * ParameterAddress is a 6-byte record of attribute, element count, parameter number and sub-index,
 * compared by value. ParameterBlockList lets its base class parse the header and address list,
 * then walks the remaining bytes as a chain of value blocks; each block measures its own size so
 * the next one starts right after it. FileReplyTelegram fills a new 7-byte frame with fixed header
 * fields, a status byte and a failed telegram number, and computes the checksum last.
 */
using System;
using App;
using System.Collections.Generic;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Transport.FC.Protocol;
using GARDEZO.Core.Transport.FC.FileSystem;


namespace App
{
    class ParameterAddress
    {
        #region Enumeration

        internal enum ParameterStatus
        {
            NoError = 0x0,

            UnknownParameter = 0x1,

            ValueOutOfRange = 0x2,

            AccessDenied = 0x6,

            WrongType = 0x7,

            Busy = 0x8,
        }

        internal enum ParameterAttribute2
        {

            Read = 0x10,

            Write = 0x20,

            Event = 0x30
        }
        #endregion
        #region Attributes

        private byte numberOfElements;

        private ushort parameterNumber;

        private ushort subIndex;

        private ParameterAttribute2 attribute;


        #endregion

        #region Constructors

        internal ParameterAddress()
        {

        }

        internal ParameterAddress(byte[] buffer, int offset, bool bigEndian)
        {
            // Layout: byte 0 is the attribute, byte 1 the element count, bytes 2 to 3 the
            // parameter number and bytes 4 to 5 the sub-index. WriteTo writes the same layout, so
            // a read followed by a write gives back the same six bytes.
            this.Attribute = (ParameterAttribute2)buffer[offset];

            this.NumberOfElements = buffer[offset + 1];

            this.ParameterNumber = EndianBitConverter.ReadUInt16(
                buffer, 
                offset + 2,
                bigEndian);

            this.SubIndex = EndianBitConverter.ReadUInt16(
                buffer,
                offset + 4,
                bigEndian);
        }

        /// <summary>
        /// Two addresses are equal only when all four fields match. GetHashCode mixes the same four
        /// fields, so equal addresses also hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            ParameterAddress other = obj as ParameterAddress;
            if (other == null)
            {
                return false;
            }

            if (this.NumberOfElements != other.NumberOfElements ||
                this.ParameterNumber != other.ParameterNumber ||
                this.SubIndex != other.SubIndex ||
                this.Attribute != other.Attribute)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Multiply-and-add mixing. In the default unchecked context the arithmetic wraps
            // instead of throwing.
            int hashCode = 61684867;
            hashCode = hashCode * -1521134295 + this.NumberOfElements.GetHashCode();
            hashCode = hashCode * -1521134295 + this.ParameterNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + this.SubIndex.GetHashCode();
            hashCode = hashCode * -1521134295 + this.Attribute.GetHashCode();
            return hashCode;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The fixed size of one encoded address, which ParameterBlockList uses to skip over the
        /// address list.
        /// </summary>
        internal static int EncodedLength
        {
            get { return 6; }
        }

        internal byte NumberOfElements
        {
            get { return this.numberOfElements; }
            set { this.numberOfElements = value; }
        }

        internal ushort ParameterNumber
        {
            get { return this.parameterNumber; }
            set { this.parameterNumber = value; }
        }

        internal ushort SubIndex
        {
            get { return this.subIndex; }
            set { this.subIndex = value; }
        }

        internal ParameterAttribute2 Attribute
        {
            get { return this.attribute; }
            set { this.attribute = value; }
        }
        #endregion

        #region Methodes

        internal void WriteTo(byte[] buffer, int offset, bool bigEndian)
        {
            buffer[offset] = (byte)this.Attribute;

            buffer[offset + 1] = this.NumberOfElements;

            EndianBitConverter.WriteUInt16(
                buffer,
                offset + 2,
                this.ParameterNumber,
                bigEndian);

            EndianBitConverter.WriteUInt16(
                buffer,
                offset + 4,
                this.SubIndex,
                bigEndian);
        }
        #endregion
    }

    public class ParameterBlockList : LegacyParameterTelegram
    {
        private List<ParameterValueBlock> blocks = new List<ParameterBlockList.ParameterValueBlock>();

        public ParameterBlockList(byte[] buffer, int offset, bool bigEndian)
            : base(buffer, offset, bigEndian)
        {
            // Skips the 8 bytes before the address list plus 6 bytes per address. With offset 0
            // and ItemCount 2, value blocks start at byte 20.
            offset += 8 + this.ItemCount * ParameterAddress.EncodedLength;

            // The loop stops once fewer than three bytes remain, so the last two bytes of the
            // buffer are never parsed as a block.
            while (offset < buffer.Length - 2)
            {
                ParameterValueBlock block = new ParameterValueBlock(buffer, offset, bigEndian);

                this.blocks.Add(block);


                // Advancing by the block's own Size keeps the walk aligned, including for
                // zero-count blocks, which still take six bytes.
                offset += block.Size;
            }
        }
        public int BlockCount
        {
            get
            {
                return this.blocks.Count;
            }
        }

        public ParameterValueBlock GetBlock(int index)
        {
            return this.blocks[index];
        }

        public bool MatchesHeader(LegacyParameterTelegram other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.AddressValue != this.AddressValue ||
                other.ParameterGroup != this.ParameterGroup ||
                other.RequestKind != this.RequestKind ||
                other.ItemIndex != this.ItemIndex ||
                other.ItemCount != this.ItemCount)
            {
                return false;
            }

            // Compares the two address lists entry by entry with ParameterAddress.Equals. Both
            // lists have the same length here, because ItemCount was checked above.
            for (int offset = 0; offset < this.ItemCount; offset++)
            {
                if (!this.parameterItems[offset].Equals(other.parameterItems[offset]))
                {
                    return false;
                }
            }

            return true;
        }

        public class ParameterValueBlock
        {


            private IList<uint> values;

            private FcDataType format;

            private int size;

            public ParameterValueBlock(byte[] buffer, int offset,
                bool bigEndian)
            {
                int start = offset;

                // Block layout: one format byte, one count byte, then count values of four bytes
                // each, all read as uint32 whatever the format is.
                this.Format = (FcDataType)buffer[offset++];


                byte count = buffer[offset++];

                int typeSize = (int)(DataCodec.GetTypeSize((byte)this.Format));

                this.values = new uint[(int)count];

                for (int i = 0; i < this.values.Count; i++)
                {
                    this.values[i] = EndianBitConverter.ReadUInt32(buffer, offset, bigEndian);
                    offset += 4;
                }

                // A block with no values still carries one four-byte slot, so a count of 0 gives
                // Size 6, while a count of 3 gives 2 + 12 = 14.
                if (count == 0)
                {
                    offset += 4;
                }

                this.Size = offset - start;
            }
            public FcDataType Format
            {
                get { return this.format; }
                private set { this.format = value; }
            }

            public byte ValueCount
            {
                get { return (byte)this.values.Count; }
            }

            public int Size
            {
                get { return this.size; }
                private set { this.size = value; }
            }

            /// <summary>
            /// Rejects the Error and Invalid formats, formats whose type size is negative, and
            /// blocks with more than 234 values.
            /// </summary>
            private bool IsValid()
            {
                if ((this.Format == FcDataType.Error) ||
                    (this.Format == FcDataType.Invalid))
                {
                    return false;
                }

                if (DataCodec.GetTypeSize((ushort)this.Format) < 0)
                {
                    return false;
                }

                if (this.ValueCount > 234)
                {
                    return false;
                }

                return true;
            }

            public uint GetValue(int index)
            {
                return this.values[index];
            }
        }
    }

    public class FileReplyTelegram : TelegramFrame, IReplyToFileBlock
    {

        #region Enumeration

        public enum FileReplyStatus : byte
        {
            Success = 0x00,

            Retry = 0x01,

            Abort = 0x02
        }
        #endregion

        #region Constants

        private const byte ReplyLength = 5;
        #endregion
        /// <summary>
        /// Header fields are written first and the two reply bytes after the header follow.
        /// UpdateChecksum runs after every field is written, so the checksum reflects the final
        /// contents.
        /// </summary>
        public FileReplyTelegram(FileReplyTelegram.FileReplyStatus status = FileReplyStatus.Success, byte failedTelegramNo = 0)
            : base(new byte[7], 0, false)
        {
            this.Mode = TelegramHeader.HeaderMode.Extended;

            this.payload[1] = FileReplyTelegram.ReplyLength;

            this.AddressKind = AddressType.NoBroadcastSmallAddress;

            this.AddressValue = 1;

            this.Function = FunctionCode.ReplyToFileTelegram;

            this.ErrorCode = (byte)status;

            this.FailedTelegramNo = failedTelegramNo;

            this.UpdateChecksum();
        }
        /// <summary>
        /// These setters write only the byte itself. Changing ErrorCode or FailedTelegramNo after
        /// construction keeps the constructor's checksum until UpdateChecksum is called again.
        /// </summary>
        public byte ErrorCode
        {
            get { return payload[this.HeaderSize]; }
            set { payload[this.HeaderSize] = value; }
        }

        public byte FailedTelegramNo
        {
            get { return payload[this.HeaderSize + 1]; }
            set { payload[this.HeaderSize + 1] = value; }
        }

    }
}
