namespace App
{
	using System.Collections.Generic;
	using System.Text;
	
	/// <summary>
	/// Carries its lines without producing write data; both write methods keep the base behaviour
	/// and throw NotSupportedException.
	/// </summary>
	public class RawStatement : VfsStatementBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RawStatement"/> class.
		/// </summary>
		/// <param name="statementLines">The statement lines.</param>
		/// <param name="name">The name.</param>
		/// <param name="encoding">The encoding.</param>
		public RawStatement(IList<IVfsValue[]> statementLines,
		                                         string name, Encoding encoding)
			: base(statementLines, name, encoding)
		{
		}

		#endregion Constructors
	}
}
