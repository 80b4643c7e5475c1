namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using GARDEZO.Core.Drive.Application;
	using GARDEZO.Core.Transport.HMI.Object;
	
	/// <summary>
	/// Holds the parsed lines of one statement; the first line addresses the target, and each
	/// derived level reads further positions from it.
	/// </summary>
	public abstract class VfsStatementBase : IVfsStatement
	{
		private IList<IVfsValue[]> lines;
		private string statementName;
		private Encoding encoding;

		/// <summary>
		/// Initializes a new instance of the <see cref="VfsStatementBase"/> class.
		/// </summary>
		/// <param name="statementLines">The statement lines.</param>
		/// <param name="name">The name.</param>
		/// <param name="encoding">The encoding.</param>
		protected VfsStatementBase(IList<IVfsValue[]> statementLines,
		                                            string name, Encoding encoding)
		{
			// The lines are stored as given and every property reads them on each access, so later
			// changes to the list are seen.
			Lines = statementLines;
			StatementName = name;
			Encoding = encoding;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the lines.
		/// </summary>
		/// <value>
		/// The lines.
		/// </value>
		protected IList<IVfsValue[]> Lines
		{
			get { return lines; }
			private set { lines = value; }
		}

		/// <summary>
		/// Gets the pool.
		/// </summary>
		/// <value>
		/// The pool.
		/// </value>
		public UInt16 Pool
		{
			// Position 0 of the first line is the pool; Convert.ToUInt16 throws OverflowException
			// for negative values or values above 65535.
			get { return Convert.ToUInt16(Lines[0][0].Value); }
		}

		/// <summary>
		/// Gets the name of the statement.
		/// </summary>
		/// <value>
		/// The name of the statement.
		/// </value>
		public String StatementName
		{
			get { return statementName; }
			private set { statementName = value; }
		}

		/// <summary>
		/// Gets or sets the encoding.
		/// </summary>
		/// <value>
		/// The encoding.
		/// </value>
		protected Encoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		#endregion

		#region IVfsStatement Members

		/// <summary>
		/// Gets as write struct.
		/// </summary>
		/// <returns></returns>
		public virtual IVfsWriteStruct GetAsWriteStruct()
		{
			// Statement kinds that produce a single write structure override this; all others
			// throw.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the record structs.
		/// </summary>
		/// <returns></returns>
		public virtual IList<IVfsWriteRecord> GetRecordStructs()
		{
			// Statement kinds that produce record blocks override this; all others throw.
			throw new NotSupportedException();
		}

		#endregion IVfsStatement Members
	}
}
