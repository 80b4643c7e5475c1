/*
 * Reads and edits a telegram header in the shared payload, starting at offset. It holds a mode
 * byte, a length byte, an address byte, the payload bytes and one XOR checksum byte. The length
 * byte sets PayloadLength, which fixes ChecksumIndex, and that index bounds both BinaryData and
 * ComputeChecksum. Setters write straight into payload and leave the checksum stale until
 * UpdateChecksum runs.
 */
using System;
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    #region Telegram

    public abstract class TelegramHeader : ProtocolMessageBase
    {
        #region Constant
        private const int ModeOffset = 0;
        protected const int TypeOffset = 1;
        private const int AddressOffset = 2;
        protected const int LengthOffset = 3;

        private const int MinimumLength = 3;

        #endregion Constant

        #region Constructor
        protected TelegramHeader(byte[] data = null, int startIndex = 0, bool encoded = false)
            : base(data, startIndex, encoded)
        {

        }
        #endregion Constructor

        #region Constructor
        /// <summary>
        /// Builds a Basic-mode telegram in a new array of payloadLength + 4 bytes. The length byte
        /// stores payloadLength + 2, so PayloadLength returns payloadLength. For example, 5 gives a
        /// 9-byte array, length byte 7 and the checksum at index 8, the last byte.
        /// </summary>
        protected TelegramHeader(int payloadLength)
            : base(new byte[payloadLength + 2 + 2], 0, false)
        {
            payload[0] = 2;
            payload[1] = (byte) (payloadLength + 2);

            //checksum
            payload[ChecksumIndex] = ComputeChecksum();
            
        }
        #endregion Constructor

        /// <summary>
        /// Gets the binary data.
        /// </summary>
        /// <value>
        /// The binary data.
        /// </value>
        public byte[] BinaryData
        {
            get
            {
                try
                {
                    // The copy length ChecksumIndex - offset + 1 equals PayloadLength + 4, so it
                    // spans from the mode byte through the checksum; an out-of-range
                    // ArgumentException is rethrown wrapping the original.
                    return EndianBitConverter.GetSubArray(payload, offset, ChecksumIndex - offset + 1);
                }
                catch (System.ArgumentException ce)
                {
                    throw new System.ArgumentException(EncodedStrings.DecodeString(75919), ce);
                }

            }
        }

        public bool IsValid
        {
            get
            {
                // Recomputes the checksum on each read, so any edit since the last UpdateChecksum
                // makes this false.
                return CheckChecksum();
            }
        }

        /// <summary>
        /// Call after changing Mode, the address or payload bytes, since their setters leave the
        /// checksum byte unchanged.
        /// </summary>
        public void UpdateChecksum()
        {
            //checksum
            payload[ChecksumIndex] = ComputeChecksum();
        }

        public AddressType AddressKind
        {
            get
            {
                // Bit 7 set means a large address, which is broadcast only when the low seven bits
                // are zero. Bit 7 clear means a small address, which is broadcast when bit 5 is
                // set. For example, 0x85 is NoBroadcastLargeAddress and 0x25 is
                // BroadcastSmallAddress.
                if ((AddressByte & 0x80) != 0 && (AddressByte & 0x7F) == 0)
                    return AddressType.BroadcastLargeAddress;
                else if ((AddressByte & 0x80) != 0 && (AddressByte & 0x7F) != 0)
                    return AddressType.NoBroadcastLargeAddress;
                else if ((AddressByte & 0x80) == 0 && (AddressByte & 0x20) != 0)
                    return AddressType.BroadcastSmallAddress;
                else if ((AddressByte & 0x80) == 0 && (AddressByte & 0x20) == 0)
                    return AddressType.NoBroadcastSmallAddress;
                return AddressType.NoBroadcastSmallAddress;
            }
            set
            {
                switch (value)
                {
                    case AddressType.BroadcastLargeAddress:
                        AddressByte = 0x80;
                        break;
                    case AddressType.NoBroadcastLargeAddress:
                        AddressByte |= 0x80;

                        break;
                    case AddressType.BroadcastSmallAddress:
                        // The small-address kinds change only bits 5 and 7 and keep the low five
                        // address bits.
                        AddressByte |= 0x20;
                        AddressByte &= 0x7F;
                        break;
                    case AddressType.NoBroadcastSmallAddress:
                        AddressByte &= 0xDF;
                        AddressByte &= 0x7F;
                        break;
                    default:
                        break;
                }
            }

        }

        public byte AddressValue
        {
            get
            {
                // The mask follows the current kind, seven bits for large and five for small, so
                // 0x85 and 0x25 both yield 5.
                AddressType addressType = AddressKind;
                switch (addressType)
                {
                    case AddressType.BroadcastLargeAddress:
                    case AddressType.NoBroadcastLargeAddress:
                        return (byte) (AddressByte & 0x7F);
                    case AddressType.BroadcastSmallAddress:
                    case AddressType.NoBroadcastSmallAddress:
                        return (byte) (AddressByte & 0x1F);
                    default:
                        break;
                }

                return 0;
            }
            set
            {
                // Keeps the kind bits and replaces only the address bits, so AddressKind must be
                // set before AddressValue. For 0x25, setting 0x3F stores 0x1F + 0x20 = 0x3F, which
                // reads back as 31.
                AddressType addressType = AddressKind;
                switch (addressType)
                {
                    case AddressType.BroadcastLargeAddress:
                    case AddressType.NoBroadcastLargeAddress:
                        AddressByte = (byte) ((value & 0x7F) + (AddressByte & 0x80));
                        break;
                    case AddressType.BroadcastSmallAddress:
                    case AddressType.NoBroadcastSmallAddress:
                        AddressByte = (byte) ((value & 0x1F) + (AddressByte & 0xE0));
                        break;
                    default:
                        break;
                }

            }


        }

        protected int HeaderSize
        {
            get
            {
                return 3 + offset + ProtocolVersion;
            }
        }



        public HeaderMode Mode
        {
            get
            {
                return (HeaderMode) payload[offset];
            }
            set { payload[offset] = (byte) value; }
        }

        private byte AddressByte
        {
            get
            {
                return payload[offset + 2];
            }
            set { payload[offset + 2] = value; }
        }

        protected byte PayloadLength
        {
            get
            {
                // The stored length byte is two more than the number of bytes between the address
                // byte and the checksum.
                return (byte) (payload[offset + TypeOffset] - 2);
            }
        }

        protected byte ProtocolVersion
        {
            get
            {
                // In Extended mode, bit 4 of the byte at offset + 3 selects version 2, otherwise
                // version 1; Basic mode gives 0.
                if (Mode == HeaderMode.Extended)
                    return (byte) ((payload[offset + LengthOffset] & 0x10) != 0 ? 2 : 1);
                return 0;
            }
        }

        public ushort DataWord
        {
            get
            {
                // Version 1 reads one byte at offset + 3 and version 2 reads a 16-bit value there,
                // so the byte holding the version flag is part of the result.
                if (Mode == HeaderMode.Extended)
                    return ProtocolVersion != 1 ? EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded) : payload[offset + 3];
                return 0;
            }
        }

        protected int ChecksumIndex
        {
            get
            {
                return 3 + PayloadLength + offset;
            }
        }

        #region Protected Method

        /// <summary>
        /// Gets the checksum result.
        /// </summary>
        protected virtual byte ComputeChecksum()
        {
            // XORs every byte from the mode byte up to, but not including, the checksum byte; for
            // 02 07 05, the result is 0x00.
            byte checksum = 0;
            for (int index = offset; index < offset + PayloadLength + 3; index++)
                checksum ^= payload[index];
            return checksum;
        }


        #endregion Protected Method

        #region Private Method

        /// <summary>
        /// Checks the checksum.
        /// </summary>
        private bool CheckChecksum()
        {
            return payload[ChecksumIndex] == ComputeChecksum();
        }

        #endregion Private Method


        #region Enum

        public enum HeaderMode : byte
        {
            Basic = 0x02,

            Extended = 0x03,
        }

        #endregion Enum
    }

    #endregion Telegram
}
