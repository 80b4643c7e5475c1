namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	
	/// <summary>
	/// Adds file number and directory type; record statements move the directory type to a later
	/// position.
	/// </summary>
	public abstract class FileStatementBase : DirectoryStatementBase
	{
		protected FileStatementBase(IList<IVfsValue[]> statementLines,
		                                            string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the file number.
		/// </summary>
		/// <value>The file number.</value>
		protected virtual UInt16 FileNumber
		{
			get { return Convert.ToUInt16(Lines[0][2].Value); }
		}

		/// <summary>
		/// Gets the directory type.
		/// </summary>
		/// <value>The directory type.</value>
		protected virtual UInt16 DirectoryType
		{
			// For file statements the directory type sits at position 3; RecordStatementBase reads
			// position 4 instead.
			get { return Convert.ToUInt16(Lines[0][3].Value); }
		}

		#endregion Properties
	}
}
