using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Variable.Formatting;


namespace App
{
    /// <summary>
    /// This class represents one member of a structured data type, read from a table row.
    /// </summary>
    public class FormatterMember : IVariableValueFormatterMember
    {
        #region Fields

        private readonly IDataTableRow row;

        #endregion

        #region Constructor

        internal FormatterMember(IDataTableRow row)
        {
            this.row = row;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The member's offset within the structure.
        /// </summary>
        public short Offset
        {
            // Each property reads the row again on every access, so nothing is cached in this
            // class.
            get { return EndianBitConverter.ToInt16(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[EncodedStrings.DecodeString(17767)]); }
        }

        /// <summary>
        /// The member's data type.
        /// </summary>
        public short DataType
        {
            get { return EndianBitConverter.ToInt16(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[EncodedStrings.DecodeString(22877)]); }
        }

        /// <summary>
        /// The number of elements of the member.
        /// </summary>
        public short TableSize
        {
            get { return EndianBitConverter.ToInt16(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[EncodedStrings.DecodeString(55544)]); }
        }

        /// <summary>
        /// The member's name.
        /// </summary>
        public string MemberName
        {
            get { return ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)row)[EncodedStrings.DecodeString(55563)].ToString(); }
        }

        #endregion
    }
}
