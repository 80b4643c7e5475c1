/*
 * Builds or parses a parameter telegram made of an 8-byte fixed part followed by a run of encoded
 * ParameterAddress items. The internal constructor sizes the buffer from the item list and sets
 * group, kind and index, while BuildTelegram later writes the count, the items, the header and the
 * checksum. The protected constructor does the reverse, reading ItemCount items out of a received
 * block. Group, kind, index and count occupy bytes 4 to 7.
 */
using GARDEZO.Core.Transport.FC.Parameter;
using GARDEZO.Core.Transport.FC.Protocol;
using System;
using System.Collections.Generic;

namespace App
{
    public class LegacyParameterTelegram : TelegramFrame, ILegacyParameterTelegram
    {
        public enum ParameterTelegramKind : int
        {
            Read = 1,
            Write = 2,
        }

        private const byte FirstFieldOffset = 4;

        private const byte FieldCount = 4;

        protected const byte HeaderSize2 = 8;

        /// <summary>
        /// Holds the caller's list itself, so items changed before BuildTelegram are the ones that
        /// get written.
        /// </summary>
        internal IList<ParameterAddress> parameterItems;

        internal LegacyParameterTelegram(byte parameterGroup, ParameterTelegramKind kind, byte itemIndex, IList<ParameterAddress> items)
            : base(new byte[8 + (items.Count * ParameterAddress.EncodedLength) + 1], 0, false)
        {
            parameterItems = items;
            ParameterGroup = parameterGroup;
            RequestKind = (byte)(int)kind;
            ItemIndex = itemIndex;
        }

        protected LegacyParameterTelegram(byte[] dataBlock, int byteOffset, bool paddingBit)
            : base(dataBlock, byteOffset, paddingBit)
        {
            parameterItems = new List<ParameterAddress>();
            // Items begin 8 bytes after the frame start and follow each other at EncodedLength
            // steps.
            byteOffset += 8;
            for (int i = 0; i < ItemCount; i++)
            {
                parameterItems.Add(new ParameterAddress(dataBlock, byteOffset, paddingBit));
                byteOffset += ParameterAddress.EncodedLength;
            }
        }

        public void BuildTelegram()
        {
            // ItemCount is a single byte, so a list of 256 or more items cannot be counted and is
            // rejected before anything is written.
            if (parameterItems.Count > 255)
            {
                throw new ArgumentException(string.Format(EncodedStrings.DecodeString(75789), (byte)255, parameterItems.Count));
            }
            ItemCount = (byte)parameterItems.Count;
            int position = 8;
            foreach (ParameterAddress item in parameterItems)
            {
                // Items are written before the header and checksum so that UpdateChecksum sees
                // their final bytes.
                item.WriteTo(payload, position, isEncoded);
                position += (int)ParameterAddress.EncodedLength;
            }
            Mode = TelegramHeader.HeaderMode.Extended;
            // The length byte excludes the first two bytes; a 17-byte buffer gives 15.
            payload[1] = (byte)(payload.Length - 2);
            AddressKind = AddressType.NoBroadcastSmallAddress;
            AddressValue = 1;
            // ReadParameter is used for every kind; the read or write choice travels only in
            // RequestKind at byte 5.
            Function = TelegramFrame.FunctionCode.ReadParameter;
            UpdateChecksum();
        }

        public byte ParameterGroup
        {
            get
            {
                return payload[4];
            }
            set
            {
                payload[4] = value;
            }
        }

        public byte RequestKind
        {
            get
            {
                return payload[5];
            }
            set
            {
                payload[5] = value;
            }
        }

        public byte ItemIndex
        {
            get
            {
                return payload[6];
            }
            set
            {
                payload[6] = value;
            }
        }

        public byte ItemCount
        {
            get
            {
                return payload[7];
            }
            set
            {
                payload[7] = value;
            }
        }
    }
}
