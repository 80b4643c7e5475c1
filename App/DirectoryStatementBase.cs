namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	
	/// <summary>
	/// Adds the directory number, read from position 1 of the first line.
	/// </summary>
	public abstract class DirectoryStatementBase : VfsStatementBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DirectoryStatementBase"/> class.
		/// </summary>
		/// <param name="statementLines">The statement lines.</param>
		/// <param name="name">The name.</param>
		/// <param name="encoding">The encoding.</param>
		protected DirectoryStatementBase(IList<IVfsValue[]> statementLines,
		                                            string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#region Properties

		/// <summary>
		/// Gets the directory number.
		/// </summary>
		/// <value>The directory number.</value>
		protected UInt16 DirectoryNumber
		{
			// Throws OverflowException when the value falls outside 0 to 65535.
			get { return Convert.ToUInt16(Lines[0][1].Value); }
		}

		#endregion Properties
	}
}
