using System;

namespace App
{
	/// <summary>
	/// AssemblyInfoAttribute
	/// </summary>
	internal class AssemblyInfoAttribute : Attribute
	{
		#region Constructor
		/// <summary>
		/// Constructs a new instance
		/// </summary>
		/// <param name="str"></param>
		public AssemblyInfoAttribute(string str)
		{
		}
		#endregion
	}
}
