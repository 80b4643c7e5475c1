namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using GARDEZO.Core.Drive.Application;
	using GARDEZO.Core.Transport.HMI.Object;
	
	/// <summary>
	/// Builds the record control write structure from the addressing line and a second line holding
	/// name, record type, attributes and load date.
	/// </summary>
	public class ReportControlStatement : RecordStatementBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportControlStatement"/> class.
		/// </summary>
		/// <param name="statementLines">The statement lines.</param>
		/// <param name="name">The name.</param>
		/// <param name="encoding">The encoding.</param>
		public ReportControlStatement(IList<IVfsValue[]> statementLines,
		                                         string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the record name.
		/// </summary>
		/// <value>The record name.</value>
		private String RecordName
		{
			// Position 0 of the second line must be a value with a string form; a numeric value
			// gives a null name here.
			get { return Lines[1][0].ValueAsString; }
		}

		private UInt16 RecordType
		{
			// Goes through Int32 and then an unchecked cast, so values above 65535 wrap instead of
			// throwing.
			get { return (UInt16) Convert.ToInt32(Lines[1][1].Value); }
		}

		private UInt16 Attributes
		{
			get { return (UInt16) Convert.ToInt32(Lines[1][2].Value); }
		}

		private String LoadDate
		{
			get { return Lines[1][3].ValueAsString; }
		}

		#endregion Properties

		#region IVfsStatement Members

		/// <summary>
		/// Gets as write struct.
		/// </summary>
		/// <returns></returns>
		public override IVfsWriteStruct GetAsWriteStruct()
		{
			// Record type and attributes come from the second line here, not from the addressing
			// line used by typed record statements.
			return new VfsFileStruct(Encoding)
				{
					EditableRecordStruct =
						{
							Index = VfsCommand.VFS_RCB_OBJ,
							Pool = Pool,
							DirectoryType = DirectoryType,
							DirectoryNumber = DirectoryNumber,
							FileType = FileType,
							FileNumber = FileNumber,
							RecordType = RecordType,
							RecordNumber = RecordNumber
						},
					Attributes = Attributes,
					Name = RecordName,
					LoadDate = LoadDate
				};
		}

		#endregion IVfsStatement Members
	}
}
