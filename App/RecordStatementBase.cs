namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	
	/// <summary>
	/// Record addressing layout on the first line: pool, directory, file, record number, directory
	/// type, file type.
	/// </summary>
	public abstract class RecordStatementBase : FileStatementBase
	{
		protected RecordStatementBase(IList<IVfsValue[]> statementLines,
		                                            string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the file number.
		/// </summary>
		/// <value>The file number.</value>
		protected override UInt16 FileNumber
		{
			// Reads the same position as the base, position 2.
			get { return Convert.ToUInt16(Lines[0][2].Value); }
		}

		/// <summary>
		/// Gets the record number.
		/// </summary>
		/// <value>The record number.</value>
		protected UInt16 RecordNumber
		{
			// Position 3 here holds the record number, which is why directory type moves to
			// position 4.
			get { return Convert.ToUInt16(Lines[0][3].Value); }
		}

		/// <summary>
		/// Gets the directory type.
		/// </summary>
		/// <value>The directory type.</value>
		protected override UInt16 DirectoryType
		{
			get { return Convert.ToUInt16(Lines[0][4].Value); }
		}

		/// <summary>
		/// Gets the file type.
		/// </summary>
		/// <value>The file type.</value>
		protected UInt16 FileType
		{
			get { return Convert.ToUInt16(Lines[0][5].Value); }
		}

		#endregion Properties
	}
}
