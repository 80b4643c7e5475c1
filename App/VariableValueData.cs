namespace App
{
	using System;

	/// <summary>
	/// VariableValueData class
	/// </summary>
	public class VariableValueData
	{
		/// <summary>
		/// Backing field for Type
		/// </summary>
		private ushort m_type;

		/// <summary>
		/// Backing field for Data
		/// </summary>
		private byte[] m_data;

		/// <summary>
		/// Initializes a new instance of the VariableValueData class
		/// </summary>
		private VariableValueData()
		{
		}

		/// <summary>
		/// Initializes a new instance of the VariableValueData class
		/// </summary>
		/// <param name="type">Type of variable</param>
		/// <param name="data">Byte data of variable</param>
		public VariableValueData(ushort type, byte[] data)
		{
			// Type is the variable's data type code and Data its raw bytes; both are needed to
			// rebuild the value.
			this.Type = type;
			this.Data = data;
		}

		/// <summary>
		/// Gets or sets type of variable
		/// </summary>
		public ushort Type
		{
			get { return this.m_type; }
			set { this.m_type = value; }
		}

		/// <summary>
		/// Gets or sets value byte data
		/// </summary>
		public byte[] Data
		{
			// Data is kept as given, not copied, so later changes to the array show up in this
			// object.
			get { return this.m_data; }
			set { this.m_data = value; }
		}
	}
}
