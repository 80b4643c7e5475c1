using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable.Formatting;


namespace App
{
    /// <summary>
    /// This class represents a struct's member.
    /// </summary>
    public class MemberVariable : StatusVariableValue
    {
        #region Instance Fields.

        /// <summary>
        /// The index of this member within its parent structure.
        /// </summary>
        readonly int memLayNo;
        /// <summary>
        /// The parent does all the formatting, so this member's text follows the parent's format
        /// string.
        /// </summary>
        readonly CompositeVariable parentVariableValue;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor takes all elements to create an instance that can handle
        /// non elementary struct members.
        /// </summary>
        /// <param name="memBuff">The memory buffer holding the value.</param>
        /// <param name="address">The offset of the value within the buffer.</param>
        /// <param name="dataType">The member's data type.</param>
        /// <param name="memLayNo">The member index within the parent.</param>
        /// <param name="parent">The parent structure.</param>
        /// <param name="factory">The formatter service.</param>
        /// <param name="referenceFactory">The reference factory.</param>
        /// <param name="isLittleEndian">The byte order of the buffer.</param>
        /// <param name="allocIndex">The allocation index.</param>
        internal MemberVariable(
                                            byte[] memBuff,
                                            int address,
                                            ushort dataType,
                                            int memLayNo,
                                            CompositeVariable parent,
                                            IExtendedVariableValueFormatterService factory,
                                            IReferenceFactory referenceFactory,
                                            bool isLittleEndian = true,
                                            int allocIndex = 0)
            : base(dataType, referenceFactory, factory, memBuff, address, isLittleEndian, allocIndex, null)
        {
            this.memLayNo = memLayNo;
            this.parentVariableValue = parent;
        }
        #endregion

        #region IVariableValue

        /// <summary>
        /// Getting the formatted value
        /// </summary>
        /// <param name="formatter">The formatter string.</param>
        /// <returns>The formatted member value.</returns>
        public override string GetFormattedValue(string formatter = null)
        {
            // The parent returns only this member's field when its format string has one with M
            // set to this member's number.
            return parentVariableValue.FormatMemberAt(memLayNo, formatter);
        }
        #endregion
    }
}
