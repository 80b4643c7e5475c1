using System;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Platform.Data.Collection;

namespace App
{
	/// <summary>
	/// Class VariableValue.
	/// </summary>
	/// <seealso cref="GARDEZO.Core.Common.Variable.IVariableValue" />
	/// <seealso cref="GARDEZO.Core.Platform.Data.Collection.ICollection{GARDEZO.Core.Common.Variable.IVariableValue}" />
	public class VariableValue : IVariableValue, ICollection<IVariableValue>
	{
		#region Fields

		/// <summary>
		/// Zero marks a single value; this class never holds elements, so Contains and both
		/// indexers do not return them.
		/// </summary>
		int count;
		ushort dataType;
		/// <summary>
		/// The default formatter and name stay null for every instance, since only the constructor
		/// assigns them.
		/// </summary>
		readonly string defaultFormatter;
		object unformattedValue;
		string valueAsString;
		double valueAsDouble;
		byte[] valueAsBinary;
		DateTime? valueAsDateTime;
		TimeSpan? valueAsTimeSpan;
		readonly VariableAttributes attributes;
		readonly string name;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableValue" /> class.
		/// </summary>
		public VariableValue()
		{
			// Assume that this is no array
			this.Count = 0;
			// Not supported on mtn variable value

			this.defaultFormatter = null;
			this.name = null;
		}
		#endregion //Constructor

		#region ICollection<IVariableValue>

		/// <summary>
		/// Element access by position is not supported; callers must treat this value as scalar.
		/// </summary>
		IVariableValue ICollection<IVariableValue>.this[int index]
		{
			get { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Element access by name is not supported either, matching Contains always reporting
		/// false.
		/// </summary>
		IVariableValue ICollection<IVariableValue>.this[string name]
		{
			get { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Gets or sets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return count; }
			set { count = value; }
		}

		/// <summary>
		/// Determines whether the specified name contains name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns><c>true</c> if the specified name contains name; otherwise, <c>false</c>.</returns>
		public bool Contains(string name)
		{
			// No named elements exist, so every lookup fails whatever name is passed.
			return false;
		}

		#endregion //ICollection<IVariableValue>

		#region IVariableValue

		/// <summary>
		/// Gets or sets the type of the data.
		/// </summary>
		/// <value>The type of the data.</value>
		public ushort DataType
		{
			get { return dataType; }
			set { dataType = value; }
		}

		/// <summary>
		/// Gets the formatted value.
		/// </summary>
		/// <param name="formatter">The formatter.</param>
		/// <returns>System.String.</returns>
		public string GetFormattedValue(string formatter = null)
		{
			// The formatter argument is ignored; the stored string is returned as is, or null if
			// never set.
			return ValueAsString;
		}

		/// <summary>
		/// Gets the default formatter.
		/// </summary>
		/// <value>The default formatter.</value>
		public string DefaultFormatter
		{
			get { return defaultFormatter; }
		}

		/// <summary>
		/// Gets or sets the un-formatted value.
		/// </summary>
		/// <value>The unformatted value.</value>
		public object UnformattedValue
		{
			get { return unformattedValue; }
			set { unformattedValue = value; }
		}

		/// <summary>
		/// Gets or sets the value as string.
		/// </summary>
		/// <value>The value as string.</value>
		public string ValueAsString
		{
			get { return valueAsString; }
			set { valueAsString = value; }
		}

		/// <summary>
		/// Gets or sets the value as double.
		/// </summary>
		/// <value>The value as double.</value>
		public double ValueAsDouble
		{
			get { return valueAsDouble; }
			set { valueAsDouble = value; }
		}

		/// <summary>
		/// Gets or sets the value as binary.
		/// </summary>
		/// <value>The value as binary.</value>
		public byte[] ValueAsBinary
		{
			get { return this.valueAsBinary; }
			// The array is stored by reference, so later changes by the caller show through this
			// value.
			set { valueAsBinary = value; }
		}
		
		/// <summary>
		/// Gets or sets the value as date time.
		/// </summary>
		/// <value>The value as date time.</value>
		public DateTime? ValueAsDateTime
		{
			get { return valueAsDateTime; }
			set { valueAsDateTime = value; }
		}

		/// <summary>
		/// Gets or sets the as time span.
		/// </summary>
		/// <value>The value as time span.</value>
		public TimeSpan? ValueAsTimeSpan
		{
			get { return valueAsTimeSpan; }
			set { valueAsTimeSpan = value; }
		}

		/// <summary>
		/// Gets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		public VariableAttributes Attributes
		{
			get { return attributes; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return name; }
		}
		#endregion //IVariableValue
	}
}
