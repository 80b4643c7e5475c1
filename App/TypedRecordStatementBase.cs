/*
 * Adds the record type, read from header row 0, on top of the record addressing fields.
 */
namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	
	public abstract class TypedRecordStatementBase : RecordStatementBase
	{
		protected TypedRecordStatementBase(IList<IVfsValue[]> statementLines,
		                                            string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the record type.
		/// </summary>
		/// <value>The record type.</value>
		protected UInt16 RecordType
		{
			// Index 6 follows pool, directory number, file number, record number, directory type
			// and file type at indices 0 to 5.
			get { return Convert.ToUInt16(Lines[0][6].Value); }
		}

		#endregion Properties
	}
}
