/*
 * Decodes a parameter attribute record whose size depends on its own contents. A seven-byte fixed
 * head holds the error code, data type, a byte split into display format and panel access nibbles,
 * setup type, scale, array length and a flags byte. The flags then switch on optional fields in a
 * fixed order: a two-byte octet separator, a minimum text ID, a maximum text ID, and a choice
 * count followed by four-byte choice records. Each optional field's offset is computed from the
 * fields before it, and RecordLength adds the same pieces to give the full size.
 */
namespace App
{
    public class StaticParameter : ProtocolMessageBase, GARDEZO.Core.Transport.DDCP.DataModel.IStaticParameterAttributes
    {
        internal StaticParameter(byte[] buffer = null,
            int startIndex = 0,
            bool encoded = true)
            : base(buffer, startIndex, encoded)
        {
        }

        /// <summary>
        /// The error reported for the parameter.
        /// </summary>
        public GARDEZO.Core.Transport.DDCP.ParameterError Error
        {
            get
            {
                // RecordLength reads this first; any value other than NoError means the record is
                // only this one byte.
                return (GARDEZO.Core.Transport.DDCP.ParameterError)EndianBitConverter.ReadByte(payload, offset, isEncoded);
            }
        }

        /// <summary>
        /// The data type of the parameter.
        /// </summary>
        public GARDEZO.Core.Transport.DDCP.DataType DataType
        {
            get
            {
                return (GARDEZO.Core.Transport.DDCP.DataType)EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);
            }
        }

        /// <summary>
        /// The display format, stored in the upper four bits.
        /// </summary>
        public GARDEZO.Core.Transport.DDCP.DisplayFormat DisplayFormat
        {
            get
            {
                // Display format and panel access share byte 2; for example, 0x35 gives format 3
                // and access 5.
                return (GARDEZO.Core.Transport.DDCP.DisplayFormat)((EndianBitConverter.ReadByte(payload, offset + 2, isEncoded) & 0xF0) >> 4);
            }
        }

        /// <summary>
        /// The panel access, stored in the lower four bits.
        /// </summary>
        public GARDEZO.Core.Transport.DDCP.LcpAccess LcpAccess
        {
            get
            {
                return (GARDEZO.Core.Transport.DDCP.LcpAccess)(EndianBitConverter.ReadByte(payload, offset + 2, isEncoded) & 0x0F);
            }
        }

        public GARDEZO.Core.Transport.DDCP.SetupType NumberOfSetups
        {
            get
            {
                return (GARDEZO.Core.Transport.DDCP.SetupType)EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
            }
        }

        public byte Scale
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 4, isEncoded);
            }
        }

        public byte ArrayLength
        {
            get
            {
                return EndianBitConverter.ReadByte(payload, offset + 5, isEncoded);
            }
        }

        public GARDEZO.Core.Transport.DDCP.ParameterFlags Flags
        {
            get
            {
                return (GARDEZO.Core.Transport.DDCP.ParameterFlags)EndianBitConverter.ReadByte(payload, offset + 6, isEncoded);
            }
        }

        public string OctetSeparator
        {
            get
            {
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasOctetSeparator) != GARDEZO.Core.Transport.DDCP.ParameterFlags.HasOctetSeparator)
                {
                    return null;
                }

                // Decodes the two bytes at offset 7 as one UTF-16 little-endian character.
                return System.Text.Encoding.Unicode.GetString(payload, offset + 7, 2);
            }
        }

        private int MinTextIdOffset
        {
            get
            {
                // When the separator is present it occupies bytes 7–8, which pushes every later
                // field back by two.
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasOctetSeparator) != GARDEZO.Core.Transport.DDCP.ParameterFlags.HasOctetSeparator)
                {
                    return 7;
                }

                return 9;
            }
        }

        public ushort MinTextId
        {
            get
            {
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin) == GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin)
                {
                    return EndianBitConverter.ReadUInt16(payload, offset + MinTextIdOffset, isEncoded);
                }

                return 0;
            }
        }

        private int MaxTextIdOffset
        {
            get
            {
                // The offsets chain: each optional field sits at the previous field's position
                // plus 2, but only when the previous field exists. For example, with the separator
                // and a minimum text, the minimum ID is at 9 and the maximum ID at 11.
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin) != GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin)
                {
                    return MinTextIdOffset;
                }

                return MinTextIdOffset + 2;
            }
        }

        public ushort MaxTextId
        {
            get
            {
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax) == GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax)
                {
                    return EndianBitConverter.ReadUInt16(payload, offset + MaxTextIdOffset, isEncoded);
                }

                return 0;
            }
        }

        private int ChoiceCountOffset
        {
            get
            {
                // The count byte follows whichever text IDs are present; with the separator and a
                // minimum text but no maximum, it is at 11.
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax) != GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax)
                {
                    return MaxTextIdOffset;
                }

                return MaxTextIdOffset + 2;
            }
        }

        private byte ChoiceCount
        {
            get
            {
                // Without the EnumeratedParameter flag there is no count byte, so this returns 0
                // and ChoiceList yields null.
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.EnumeratedParameter) == GARDEZO.Core.Transport.DDCP.ParameterFlags.EnumeratedParameter)
                {
                    return EndianBitConverter.ReadByte(payload, offset + ChoiceCountOffset, isEncoded);
                }

                return 0;
            }
        }

        /// <summary>
        /// The choices of an enumerated parameter, or null if there are none.
        /// </summary>
        public System.Collections.Generic.IList<GARDEZO.Core.Transport.DDCP.DataModel.IChoice> ChoiceList
        {
            get
            {
                // This also returns null when the enumerated flag is set but the count byte is 0.
                if (ChoiceCount == 0)
                {
                    return null;
                }

                System.Collections.Generic.List<GARDEZO.Core.Transport.DDCP.DataModel.IChoice> choices = new System.Collections.Generic.List<GARDEZO.Core.Transport.DDCP.DataModel.IChoice>();
                for (int index = 0; index < ChoiceCount; index++)
                {
                    // Choice i starts at ChoiceCountOffset + 1 + 4i, right after the count byte.
                    // The count is re-read from the buffer on each loop test.
                    choices.Add((GARDEZO.Core.Transport.DDCP.DataModel.IChoice)new ChoiceRecord(payload,
                        offset + ChoiceCountOffset + 1 + (index * 4),
                        isEncoded));
                }

                return choices;
            }
        }

        /// <summary>
        /// The length of the record.
        /// </summary>
        internal int RecordLength
        {
            get
            {
                // Error records carry no further fields, so none of the flag-dependent lengths
                // apply.
                if (Error != GARDEZO.Core.Transport.DDCP.ParameterError.NoError)
                {
                    return 1;
                }

                // MinTextIdOffset already equals the fixed head plus any separator, which is 7 or
                // 9.
                int length = MinTextIdOffset;
                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin) == GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMin)
                {
                    length += 2;
                }

                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax) == GARDEZO.Core.Transport.DDCP.ParameterFlags.HasTextAtMax)
                {
                    length += 2;
                }

                if ((Flags & GARDEZO.Core.Transport.DDCP.ParameterFlags.EnumeratedParameter) == GARDEZO.Core.Transport.DDCP.ParameterFlags.EnumeratedParameter)
                {
                    // This adds the count byte plus four bytes per choice; for example, the
                    // separator, a minimum text and 3 choices give 9 + 2 + 1 + 12 = 24.
                    length += 1 + (ChoiceCount * 4);
                }

                return length;
            }
        }
    }
}
