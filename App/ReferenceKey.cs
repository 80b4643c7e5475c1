namespace App
{
	/// <summary>
	/// ReferenceKey class
	/// </summary>
	public class ReferenceKey
	{
		/// <summary>
		/// Backing field for Value1
		/// </summary>
		private short m_value1;

		/// <summary>
		/// Backing field for Value2
		/// </summary>
		private short m_value2;

		/// <summary>
		/// Backing field for Value3
		/// </summary>
		private short m_value3;

		/// <summary>
		/// Initializes a new instance of the ReferenceKey class
		/// </summary>
		private ReferenceKey()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ReferenceKey class
		/// </summary>
		/// <param name="value1">First part of key</param>
		/// <param name="value2">Second part of key</param>
		/// <param name="value3">Third part of key</param>
		public ReferenceKey(short value1, short value2, short value3)
		{
			// All three parts are shorts; for tables they hold module, table and language, for
			// variables module, table and row.
			this.Value1 = value1;
			this.Value2 = value2;
			this.Value3 = value3;
		}

		/// <summary>
		/// Gets or sets first part of key
		/// </summary>
		public short Value1
		{
			// Public setters and a private parameterless constructor let XmlSerializer read the
			// key back.
			get { return this.m_value1; }
			set { this.m_value1 = value; }
		}

		/// <summary>
		/// Gets or sets second part of key
		/// </summary>
		public short Value2
		{
			get { return this.m_value2; }
			set { this.m_value2 = value; }
		}

		/// <summary>
		/// Gets or sets third part of key
		/// </summary>
		public short Value3
		{
			get { return this.m_value3; }
			set { this.m_value3 = value; }
		}
	}
}
