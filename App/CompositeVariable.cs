using System;
using System.Collections.Generic;
using System.Linq;

using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable.Formatting;
using System.Collections;

namespace App
{
    /// <summary>
    /// This class represents structured variable values.
    /// </summary>
    public class CompositeVariable : StatusVariableValue
    {
        #region Constructor

        /// <summary>
        /// Builds a view over a struct or array stored in the caller's buffer at the given address;
        /// members read from the same buffer, so no bytes are copied here.
        /// </summary>
        public CompositeVariable(
                                    ushort dataType, 
                                    IExtendedVariableValueFormatterService factory, 
                                    IReferenceFactory referenceFactory, 
                                    byte[] memBuff = null,
                                    int address = 0,
                                    bool isLittleEndian = true,
                                    int allocIndex = 0,
                                    string nameTag = null)
            : base(dataType, referenceFactory, factory, memBuff, address, isLittleEndian, allocIndex, nameTag)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the variable formatter.
        /// </summary>
        private IVariableValueFormatter _formatter
        {
            get
            {
                // A new formatter is built on every access, so each use of this property reads the
                // layout tables again.
                return ValueFormatterService.GetVariableValueFormatter(DataType);
            }
        }

        /// <summary>
        /// Defines the buffer size for this structure or position and length of a string.
        /// </summary>
        protected override int BufferSize
        {
            get
            {
                // Computed on each access from the member layout, so a change in the cached tables
                // shows up at once.
                return BuildBufferSize(_formatter);
            }
        }

        #endregion

        #region IVariableValue

        /// <summary>
        /// Gets the structure member value access by an index.
        /// </summary>
        /// <param name="index">The member index.</param>
        public override IVariableValue this[int index]
        {
            get
            {
                return VariableValueMemberAction(index);
            }
        }


        /// <summary>
        /// Gets the structure member value access by the member's name.
        /// </summary>
        /// <param name="member">The member name.</param>
        public override IVariableValue this[string member]
        {
            get
            {
                // An unknown name gives -1, which the member lookup turns into an
                // ArgumentException instead of an index error.
                return VariableValueMemberAction(GetMemberIndex(member));
            }
        }

        /// <summary>
        /// Retrieving the unformatted value of a structured variable value
        /// returns its formatted value. Setting it is not supported;
        /// these values have to be set member wise.
        /// </summary>
        public override object UnformattedValue
        {
            get
            {
                // Returns the text built from the type's own format string, or null when the type
                // has no format string.
                return GetFormattedValue(null);
            }
            set
            {
                throw new NotImplementedException(Properties.Resources.STR_STRUCTS_DO_NOT_SUPPORT_UNFORMATTED_VALUE_ACCESS);
            }
        }

        /// <summary>
        /// Gets the total count of members within the struct.
        /// </summary>
        public override int Count
        {
            get
            {
                // An array-like type has a single member whose TableSize is the element count; the
                // count of that one row would always be 1.
                if (!IsStringValue(_formatter))
                    return _formatter.Members.Count;
                else
                    return _formatter.Members[0].TableSize;
            }
        }

        /// <summary>
        /// Retrieve true if the variable value has a member of given name.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <returns>Returns true if the member exists, false on failure.</returns>
        public override bool Contains(string name)
        {
            return GetMemberIndex(name) != -1;
        }

        /// <summary>
        /// Formats the whole structure with the given formatter string.
        /// </summary>
        /// <param name="formatter">The formatter string; the type's own formatter is used if null.</param>
        /// <returns>The formatted value.</returns>
        public override string GetFormattedValue(string formatter = null)
        {
            return GetFormattedValue(formatter, null);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the formatted value of a single member.
        /// </summary>
        /// <param name="memberIndex">The member index.</param>
        /// <param name="formatter">The formatter string; the type's own formatter is used if null.</param>
        /// <returns>The formatted member value.</returns>
        internal string FormatMemberAt(int memberIndex, string formatter = null)
        {
            return GetFormattedValue(formatter, memberIndex);
        }
        #endregion

        #region member helpers

        /// <summary>
        /// Gets the member index for a given member name.
        /// </summary>
        /// <param name="memberName">The member name.</param>
        /// <returns>The member index or -1 if no member has this name.</returns>
        int GetMemberIndex(string memberName)
        {
            foreach (var item in _formatter.Members)
            {
                // Matching ignores case, and the first matching row wins when two members share a
                // name.
                if (item.MemberName.Equals(memberName, StringComparison.OrdinalIgnoreCase))
                    return _formatter.Members.IndexOf(item);
            }
            // -1 is the agreed "not found" value that Contains and the name indexer rely on.
            return -1;
        }

        /// <summary>
        /// Build the buffer size for this structured variable value.
        /// </summary>
        /// <param name="formatter">The formatter describing the members.</param>
        /// <returns>The size in bytes.</returns>
        int BuildBufferSize(IVariableValueFormatter formatter)
        {
            int size = 0;
            // A struct's size is the sum of its member sizes; nested reserved types are sized by
            // walking their own layout.
            if (!IsStringValue(formatter))
            {
                foreach (var item in formatter.Members)
                {
                    if(!IecTypeTable.IsReservedType((ushort)item.DataType))
                    {
                        // Offsets in the layout are not used here, so gaps between members do not
                        // add to the size.
                        size += IecTypeTable.GetSizeInBytes((ushort)item.DataType);
                    }
                    else
                    {
                        size += BuildBufferSize(ValueFormatterService.GetVariableValueFormatter((ushort)item.DataType));
                    }
                }
            }
            else
            {
                if (!IecTypeTable.IsReservedType((ushort)formatter.Members[0].DataType))
                {
                    // For example, a 2-byte element type with TableSize 10 gives 20 bytes.
                    size = IecTypeTable.GetSizeInBytes((ushort)formatter.Members[0].DataType)*formatter.Members[0].TableSize;
                }
                else
                {
                    size = BuildBufferSize(ValueFormatterService.GetVariableValueFormatter((ushort)formatter.Members[0].DataType))*formatter.Members[0].TableSize;
                }
            }
            return size;
        }

        IVariableValue VariableValueMemberAction(int index)
        {
            // Only negative indexes are checked here; an index past the end fails inside the
            // member list.
            if (index < 0)
            {
                throw new ArgumentException(Properties.Resources.STR_ARGUMENT_EXCEPTION_FOR_INDEX);
            }
            if (!IsStringValue(_formatter))
            {
                var mem = _formatter.Members[index];
                // Reserved types are themselves structures, so they get a nested CompositeVariable
                // over the same buffer at the member's offset.
                if (IecTypeTable.IsReservedType((ushort)mem.DataType))
                {
                    return new CompositeVariable((ushort)mem.DataType,
                                                                 ValueFormatterService,
                                                                 ReferenceFactory,
                                                                 ValueBuffer,
                                                                 valueOffset + mem.Offset,
                                                                 isLittleEndian,
                                                                 0, nameTag: null);
                }
                else
                {
                    return new MemberVariable(ValueBuffer,
                                                        valueOffset + mem.Offset,
                                                        (ushort)mem.DataType,
                                                        index,
                                                        this, ValueFormatterService,
                                                        ReferenceFactory,
                                                        isLittleEndian,
                                                        0);
                }
            }
            else
            {
                var mem = _formatter.Members[0];
                // The element stride is the total size divided by the element count; for example,
                // 20 bytes over 10 elements gives 2, so element 3 starts 6 bytes in.
                var offset = BufferSize / mem.TableSize;

                if (IecTypeTable.IsReservedType((ushort)mem.DataType))
                {
                    return new CompositeVariable((ushort)mem.DataType,
                                                                 ValueFormatterService,
                                                                 ReferenceFactory,
                                                                 ValueBuffer,
                                                                 valueOffset + offset * index,
                                                                 isLittleEndian,
                                                                 0, nameTag: null);
                }
                else
                {
                    return new MemberVariable(ValueBuffer,
                                                        valueOffset + offset * index,
                                                        (ushort)mem.DataType,
                                                        index,
                                                        this,
                                                        ValueFormatterService,
                                                        ReferenceFactory,
                                                        isLittleEndian,
                                                        0);
                }
            }

        }

        /// <summary>
        /// A type counts as array-like only when it has exactly one member with a non-zero
        /// TableSize; any other shape is a struct.
        /// </summary>
        static bool IsStringValue(IVariableValueFormatter formatter)
        {
            if (formatter.Members.Count == 1)
            {
                return (formatter.Members[0].TableSize != 0)
                    ? true
                    : false;
            }

            return false;
        }


        /// <summary>
        /// Gets the formatted value for this structure variable value or for one of its members.
        /// </summary>
        /// <param name="formatterString">The formatter to apply.</param>
        /// <param name="memberIndex">The member index.</param>
        /// <returns>The formatted value.</returns>
        string GetFormattedValue(string formatterString = null, int? memberIndex = null)
        {
            // Format strings look like "text %[M1][L5,5]% text": '%' opens and closes a field, and
            // each bracket inside holds one operand.
            if (formatterString == null)
                formatterString = _formatter.FormatterString;
            if (formatterString == null)
                return null;

            List<string> currentFormats = new List<string>();
            int currentPosition = 0;
            string ret = string.Empty;
            string currentFormatOption = string.Empty;

            bool composeString = false;
            bool insideFormatOperand = false;

            foreach (char chr in formatterString)
            {
                // The first plain character after a closed operand group ends the field; the
                // gathered operands are formatted and inserted where the field began.
                if ((chr != ']') && (chr != '[') && !insideFormatOperand && (currentFormats.Count > 0))
                {
                    string current = GetFormattedValue(currentFormats, out int? ctMemberIndex);

                    // When asked for one member, the text of that member's field is returned
                    // alone, and the rest of the string is not built.
                    if (ctMemberIndex.HasValue && ctMemberIndex == memberIndex)
                        return current;

                    ret = ret.Insert(currentPosition, current);
                    currentFormats.Clear();
                    composeString = false;
                    // The closing '%' ends the field and is not copied.
                    if (chr == '%')
                        continue;
                }

                switch (chr)
                {
                    case '[':
                        // A '[' counts as an operand only inside a '%' field; anywhere else it is
                        // copied as text.
                        if (composeString)
                        {
                            insideFormatOperand = true;
                            continue;
                        }
                        break;
                    case ']':
                        if (insideFormatOperand)
                        {
                            currentFormats.Add(currentFormatOption);
                            insideFormatOperand = false;
                            currentPosition = ret.Length;
                            currentFormatOption = string.Empty;
                            continue;
                        }
                        break;
                    case '%':
                        // A '%' that closes a field without operands, as in "%%", is copied into
                        // the output.
                        composeString = !composeString;
                        if (composeString)
                        {
                            continue;
                        }
                        break;
                    default:
                        if (insideFormatOperand)
                        {
                            currentFormatOption += chr.ToString();
                            continue;
                        }
                        break;
                }
                ret += chr.ToString();
            }

            // A field at the very end of the string has no following character, so it is flushed
            // here.
            if (currentFormats.Count > 0)
            {
                string current = GetFormattedValue(currentFormats, out int? ctMemberIndex);

                if (ctMemberIndex.HasValue && ctMemberIndex == memberIndex)
                    return current;

                ret = ret.Insert(currentPosition, current);
            }
            return ret;
        }
        /// <summary>
        /// Formats one member according to a set of format operands.
        /// </summary>
        /// <param name="formatterSet">The formatter set where a format has to be found.</param>
        /// <param name="memberIndex">The index of the member the formatterSet is originated from.</param>
        /// <returns>The formatted member value.</returns>
        string GetFormattedValue(IEnumerable<string> formatterSet, out int? memberIndex)
        {
            memberIndex = null;
            #region Used variables

            short padLength = 0, maxWidth = 0, leftJProt = 0, shift = 0, level = 0;
            IVariableValue currentValue = null;
            string auxValue = null;
            string memberFormatter = null;

            char paddingChr = '\0';
            byte protoNumberType = 0;

            bool cutOff = false;

            IEnumerable<IConversionPair> conversionPairs = null;

            #endregion

            #region collect variables

            foreach (string currentFormat in formatterSet)
            {
                paddingChr = '\0';
                // Each operand is a letter followed by up to three comma-separated numbers, for
                // example "L8,4" or "C12,3".
                GetFormatData(currentFormat, out shift, out level, out padLength);

                char ctFormat = currentFormat[0];
                switch (ctFormat)
                {
                    case 'B':
                        // B sets the base used when writing the number; Convert.ToString accepts
                        // only 2, 8, 10 or 16.
                        protoNumberType = (byte)shift;
                        break;
                    case 'C':
                        conversionPairs = ValueFormatterService.GetConversionPairs(ReferenceFactory.CreateHmiMtrReference(shift, level, 0));
                        break;
                    case 'F':
                        memberFormatter = ValueFormatterService.GetFormatter(ReferenceFactory.CreateHmiMtrReference(shift, level, padLength));
                        break;
                    case 'L':
                        cutOff = true;
                        maxWidth = shift;
                        leftJProt = level;
                        break;
                    case 'M':
                        // M numbers members from 1, so M1 is member index 0.
                        memberIndex = (int?)shift - 1;
                        currentValue = VariableValueMemberAction(shift - 1);
                        break;
                    case 'P':
                        paddingChr = (char)shift;
                        break;
                    case 'T':
                        // T returns the referenced text at once and ignores every other operand of
                        // the field.
                        return ValueFormatterService.GetText(ReferenceFactory.CreateHmiMtrReference(
                                                                                        shift, 
                                                                                        level, 
                                                                                        padLength));
                    case 'U':
                        throw new NotImplementedException(Properties.Resources.STR_UNIT_FUNCTION_NOT_IMPLEMENTED);
                }
            }

            // Every field without T must name a member with M.
            if (currentValue == null)
                throw new ArgumentException(Properties.Resources.STR_OPERAND_M_IS_REQUIRED);

            #endregion

            #region memberIndex

            if (conversionPairs != null)
            {
                foreach (var item in conversionPairs)
                {
                    // When several pairs match, the last match wins; with no match, the value
                    // falls through to the default text.
                    if (item.Value == Convert.ToInt32(currentValue.UnformattedValue))
                        auxValue = item.Name;
                }
            }
            else
            {
                // Conversion pairs take precedence over a number base when a field has both.
                if (protoNumberType != 0)
                    auxValue = Convert.ToString(Convert.ToInt64(currentValue.UnformattedValue), protoNumberType).ToUpper();
            }
            #endregion

            if (auxValue == null)
            {
                if (IecTypeTable.IsReservedType(currentValue.DataType))
                    auxValue = currentValue.GetFormattedValue(memberFormatter);
                else
                    auxValue = currentValue.UnformattedValue.ToString();
            }

            #region apply protocol number

            if (cutOff)
            {

                // For example, with L8,4 the value 123456 becomes 3456; for a string, the first 4
                // characters are kept.
                if (auxValue.Length > leftJProt)
                {
                    if (!IecTypeTable.IsStringType(currentValue.DataType))
                        return auxValue.Substring(auxValue.Length - leftJProt);
                    else
                        return auxValue.Substring(0, leftJProt);
                }
                else if (auxValue.Length < maxWidth)
                {
                    if (IecTypeTable.IsStringType(currentValue.DataType))
                    {
                        if (paddingChr == 0)
                            paddingChr = ' ';
                        // Strings pad on the right with spaces by default; numbers pad on the left
                        // with zeros by default, so 42 with L5,5 becomes 00042.
                        return auxValue.PadRight(maxWidth, paddingChr);
                    }
                    else
                    {
                        if (paddingChr == 0)
                            paddingChr = '0';
                        return auxValue.PadLeft(maxWidth, paddingChr);
                    }
                }
            }
            return auxValue;

            #endregion
        }

        /// <summary>
        /// This function extracts the data from a format tag from the system's property definition.        
        /// </summary>
        /// <param name="dataString">The data.</param>
        /// <param name="shift">The first value, or the character code of the first value if it is not a number.</param>
        /// <param name="level">The second value.</param>
        /// <param name="padLength">The third value.</param>
        void GetFormatData(string dataString, out short shift, out short level, out short padLength)
        {
            int x = 0;
            shift = (short)x;
            padLength = (short)x;
            level = (short)x;
            // The leading '[' and the operand letter are dropped before splitting; for example,
            // "L8,4" gives "8" and "4".
            string[] numValues = dataString.Replace("[", "").Remove(0, 1).Split(new char[] { ',' });

            if (numValues.Length != 0)
            {
                // A non-numeric first value takes the code of its first character, so "Px" pads
                // with 'x'.
                if (!short.TryParse(numValues[0], out shift))
                    shift = (short)numValues[0][0];
            }
            // Second and third values must be numbers; any other text makes short.Parse throw.
            if (numValues.Length > 1)
                level = short.Parse(numValues[1]);
            if (numValues.Length > 2)
                padLength = short.Parse(numValues[2]);
        }
        #endregion
    }
}
