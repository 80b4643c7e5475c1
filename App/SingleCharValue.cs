namespace App
{
	using System;
	
	/// <summary>
	/// A value of at most one character; writers use its string form, so Value stays 0.
	/// </summary>
	public class SingleCharValue : IVfsValue
	{
		#region Fields

		private Int64 value;
		private String valueAsString;
		private String name;

		#endregion
		#region Konstruktor

		/// <summary>
		/// Initializes a new instance of the <see cref="SingleCharValue"/> class.
		/// </summary>
		/// <param name="stringValue">The string value.</param>
		public SingleCharValue(String stringValue)
		{
			// Accepts an empty string as well; a null argument throws NullReferenceException here.
			if (stringValue.Length > 1)
				throw new InvalidOperationException(String.Format(EncodedStrings.DecodeString(51551), stringValue));
			ValueAsString = stringValue;
		}

		#endregion
		#region Eigenschaften

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public Int64 Value
		{
			get { return value; }
			private set { this.value = value; }
		}

		/// <summary>
		/// Gets the value as string.
		/// </summary>
		/// <value>The value as string.</value>
		public String ValueAsString
		{
			get { return valueAsString; }
			private set { valueAsString = value; }
		}

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>The size.</value>
		public Int32 Size
		{
			// Fixed at 1 even though the encoded character may take more bytes in a multibyte
			// encoding.
			get { return 1; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public String Name
		{
			get { return name; }
			private set { name = value; }
		}

		#endregion
	}
}
