/*
 * Decodes one wizard page parameter record whose layout is chosen by the flag bits of its
 * Description byte. Every record starts with a 32-bit value and the flag byte at +4. A set
 * text-override bit inserts four bytes of text and help ids at +5 and shifts everything after
 * them. The rest is a drive-parameter body, a choice list, or a fixed 14-byte block of limits,
 * scale and unit text. Each getter recomputes its position from the flags, and Length gives the
 * record's total size in bytes.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.DDCP.Wizard;

namespace App
{
    public class WizardPageParameter : ProtocolMessageBase, IWizardPageParameter
    {
        /// <summary>
        /// Internal, so only code in this assembly can create these records.
        /// </summary>
        internal WizardPageParameter(byte[] Data = null, int offset = 0, bool isLittleEndian = true) : base(Data, offset, isLittleEndian) { }

        /// <summary>
        /// Adds up the same pieces that the getters skip over. For example, flags 0x07 (drive, text
        /// override, choice-list filter) with a filter length of 3 give 5 + 4 = 9, then 9 + 2 for
        /// the parameter number = 11, then 11 + 1 + 3 for the filter = 15.
        /// </summary>
        public int Length
        {
            get
            {
                int i = 5 + (HasTextOverride ? 4 : 0);
                // A set drive bit wins over the choice-list bit here. A choice list counts one
                // count byte plus six bytes per choice, so two choices without an override give 5
                // + 1 + 8 + 4 = 18.
                if (IsDriveParameter) { i += 2 + (IsArrayParameter ? 2 : 0); if (HasChoicelistFilter) i += 1 + ChoiceListFilterLength.Value; if (HasArrayFilter) i += 1 + ArrayFilterLength.Value; }
                else if (IsChoiceListParameter) i += 1 + ChoiceCount.Value * 4 + ChoiceCount.Value * 2;
                else i += 14;
                return i;
            }
        }

        /// <summary>
        /// i_pi_param
        /// </summary>
        public int Value => EndianBitConverter.ReadInt32(payload, offset + 0, isEncoded);
        /// <summary>
        /// w_pi_description
        /// </summary>
        public byte Description => EndianBitConverter.ReadByte(payload, offset + 4, isEncoded);
        /// <summary>
        /// PID_DRIVE_PARM
        /// </summary>
        public bool IsDriveParameter => Convert.ToBoolean(Description & 1);
        /// <summary>
        /// PID_TEXT_OVRD
        /// </summary>
        public bool HasTextOverride => Convert.ToBoolean((Description & 2) >> 1);
        /// <summary>
        /// PID_CHOICELIST_FILTER
        /// </summary>
        public bool HasChoicelistFilter => Convert.ToBoolean((Description & 4) >> 2);
        /// <summary>
        /// PID_ARRAY_FILTER
        /// </summary>
        public bool HasArrayFilter => Convert.ToBoolean((Description & 8) >> 3);
        /// <summary>
        /// PID_CHOICELIST
        /// </summary>
        public bool IsChoiceListParameter => Convert.ToBoolean((Description & 16) >> 4);
        /// <summary>
        /// PID_ARRAY_PARM
        /// </summary>
        public bool IsArrayParameter => Convert.ToBoolean((Description & 32) >> 5);
        /// <summary>
        /// pi_text_id
        /// </summary>
        public UInt16? TextId => HasTextOverride ? EndianBitConverter.ReadUInt16(payload, offset + 5, isEncoded) : default(UInt16?);
        /// <summary>
        /// pi_help_cntx
        /// </summary>
        public UInt16? HelpId => HasTextOverride ? EndianBitConverter.ReadUInt16(payload, offset + 7, isEncoded) : default(UInt16?);
        /// <summary>
        /// w_p_number
        /// </summary>
        public UInt16? ParameterNumber => IsDriveParameter ? EndianBitConverter.ReadUInt16(payload, offset + 5 + (HasTextOverride ? 4 : 0), isEncoded) : (UInt16?)null;
        /// <summary>
        /// w_p_active_index
        /// </summary>
        public UInt16? ActiveIndex => IsDriveParameter && IsArrayParameter ? EndianBitConverter.ReadUInt16(payload, offset + 7 + (HasTextOverride ? 4 : 0), isEncoded) : (UInt16?)null;
        /// <summary>
        /// w_f_resource_size
        /// </summary>
        public byte? ChoiceListFilterLength => IsDriveParameter && HasChoicelistFilter ? EndianBitConverter.ReadByte(payload, offset + 7 + (HasTextOverride ? 4 : 0) + (IsArrayParameter ? 2 : 0), isEncoded) : (byte?)null;
        /// <summary>
        /// w_f_value_mask
        /// </summary>
        public byte[] ChoiceListFilter => IsDriveParameter && HasChoicelistFilter ? EndianBitConverter.GetSubArray(payload, offset + 8 + (HasTextOverride ? 4 : 0) + (IsArrayParameter ? 2 : 0), ChoiceListFilterLength.Value) : null;
        /// <summary>
        /// w_f_resource_size
        /// </summary>
        public byte? ArrayFilterLength => IsDriveParameter && HasArrayFilter ? EndianBitConverter.ReadByte(payload, offset + 7 + (HasTextOverride ? 4 : 0) + (IsArrayParameter ? 2 : 0) + (HasChoicelistFilter ? ChoiceListFilterLength.Value + 1 : 0), isEncoded) : (byte?)null;
        /// <summary>
        /// w_f_value_mask
        /// </summary>
        public byte[] ArrayFilter => IsDriveParameter && HasArrayFilter ? EndianBitConverter.GetSubArray(payload, offset + 8 + (HasTextOverride ? 4 : 0) + (IsArrayParameter ? 2 : 0) + (HasChoicelistFilter ? ChoiceListFilterLength.Value + 1 : 0), ArrayFilterLength.Value) : null;
        /// <summary>
        /// i_p_limits_low_limit
        /// </summary>
        public int? MinValue => !IsDriveParameter && !IsChoiceListParameter ? EndianBitConverter.ReadInt32(payload, offset + 5 + (HasTextOverride ? 4 : 0), isEncoded) : default(Int32?);
        /// <summary>
        /// i_p_limits_high_limit
        /// </summary>
        public int? MaxValue => !IsDriveParameter && !IsChoiceListParameter ? EndianBitConverter.ReadInt32(payload, offset + 9 + (HasTextOverride ? 4 : 0), isEncoded) : default(Int32?);
        /// <summary>
        /// i_p_text_scale
        /// </summary>
        public int? Scale => !IsDriveParameter && !IsChoiceListParameter ? EndianBitConverter.ReadInt32(payload, offset + 13 + (HasTextOverride ? 4 : 0), isEncoded) : default(Int32?);
        /// <summary>
        /// w_base_pi_text_id
        /// </summary>
        public UInt16? UnitTextId => !IsDriveParameter && !IsChoiceListParameter ? EndianBitConverter.ReadUInt16(payload, offset + 17 + (HasTextOverride ? 4 : 0), isEncoded) : default(UInt16?);
        /// <summary>
        /// w_p_choice_count
        /// </summary>
        public byte? ChoiceCount => IsChoiceListParameter ? EndianBitConverter.ReadByte(payload, offset + 5 + (HasTextOverride ? 4 : 0), isEncoded) : default(byte?);

        /// <summary>
        /// Builds a new list on every get, or returns null when the choice-list bit is clear.
        /// Entries start at +6 (+10 with an override), right after the count byte, and each one is
        /// six bytes.
        /// </summary>
        public IList<IWizardPageParameterChoice> Choices
        {
            get
            {
                if (!IsChoiceListParameter) return null;
                var list = new List<IWizardPageParameterChoice>();
                int i = 0;
                // The ?? 0 turns a null count into no iterations. A count of 3 gives a bound of
                // 18, so i takes the values 0, 6 and 12.
                while (i < ((ChoiceCount * 6) ?? 0))
                {
                    list.Add(new WizardPageParameterChoice(payload, offset + 6 + i + (HasTextOverride ? 4 : 0), isEncoded));
                    i += 6;
                }
                return list;
            }
        }
    }
}
