using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Variable.Formatting;

namespace App
{
	/// <summary>
	/// Provides core variable functionality
	/// </summary>
	public class FormattedVariableValue : ValueVariable
	{
		/// <summary>
		/// The read only field for the override value
		/// </summary>
		private readonly IVariableValue _overrideValue;

		/// <summary>
		/// The read only field for the referene variable definition
		/// </summary>
		private readonly IVariableDefinition _variableDefinition;

		/// <summary>
		/// The read only field for the variable value formatter service
		/// </summary>
		private readonly IVariableValueFormatterService _formatter;

		/// <summary>
		/// The read only field for the reference factory
		/// </summary>
		private readonly IReferenceFactory _referenceFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="FormattedVariableValue"/> class
		/// </summary>
		/// <param name="variableDefinition">The variable definition</param>
		/// <param name="formatter">The service to format the value</param>
		/// <param name="constainer">The constainer flag</param>
		/// <param name="referenceFactory">The foctory to create references</param>
		/// <param name="overrideValue">The new default value</param>
		public FormattedVariableValue(IVariableDefinition variableDefinition, IVariableValueFormatterService formatter, bool constainer, IReferenceFactory referenceFactory, IVariableValue overrideValue = null)
			: base(variableDefinition.Value.DataType, constainer, null, 0, 0, null)
		{
			// A null override makes DefaultValue fall back to the definition's own value.
			this._overrideValue = overrideValue;
			this._variableDefinition = variableDefinition;
			this._formatter = formatter;
			this._referenceFactory = referenceFactory;
		}

		/// <summary>
		/// Gets the default value, either the dynamic value, or optional the overide value
		/// </summary>
		private IVariableValue DefaultValue
		{
			get
			{
				// Without an override, writes through this wrapper change the definition's Value
				// object itself.
				return this._overrideValue ?? this._variableDefinition.Value;
			}
		}

		/// <summary>
		/// Gets the value at the specific index
		/// </summary>
		/// <param name="index">The index</param>
		/// <returns>The value</returns>
		public override IVariableValue this[int index]
		{
			get
			{
				// DefaultValue must implement ICollection of IVariableValue, or this cast throws
				// InvalidCastException.
				return ((ICollection<IVariableValue>)this.DefaultValue)[index];
			}
		}

		/// <summary>
		/// Gets the value by the specific name
		/// </summary>
		/// <param name="name">The name</param>
		/// <returns>The value</returns>
		public override IVariableValue this[string name]
		{
			get
			{
				return ((ICollection<IVariableValue>)this.DefaultValue)[name];
			}
		}

		/// <summary>
		/// Gets the value as raw binary data in a byte array
		/// </summary>
		public override byte[] ValueAsBinary
		{
			get
			{
				return this.DefaultValue.ValueAsBinary;
			}
		}

		/// <summary>
		/// Gets the count of embedded values
		/// </summary>
		public override int Count
		{
			get
			{
				return this.DefaultValue.Count;
			}
		}

		/// <summary>
		/// Defines if the embedded values contain the given name
		/// </summary>
		/// <param name="name">The name</param>
		/// <returns>A value indicatingf if the collection contanins thee name as bool</returns>
		public override bool Contains(string name)
		{
			return this.DefaultValue.Contains(name);
		}

		/// <summary>
		/// Gets or sets the raw value
		/// </summary>
		public override object UnformattedValue
		{
			get
			{
				return this.DefaultValue.UnformattedValue;
			}

			set
			{
				this.DefaultValue.UnformattedValue = value;
			}
		}

		/// <summary>
		/// Gets the formatted value as string, using the optional formatter.  If the formatter is not specifed, then the default formatter of the variable will be used
		/// </summary>
		/// <param name="formatter">The formatter as raw string</param>
		/// <returns>The formnatted value</returns>
		public override string GetFormattedValue(string formatter = null)
		{
			var actualformatter = formatter;
			// Only null selects the default formatter. An empty string is passed through as given.
			if (formatter == null)
			{
				actualformatter = this.DefaultFormatter;
			}

			// Formatting uses the base implementation with the chosen formatter.
			return base.GetFormattedValue(actualformatter);
		}

		/// <summary>
		/// Gets or sets the value as string
		/// </summary>
		public override string ValueAsString
		{
			get
			{
				return this.DefaultValue.ValueAsString;
			}

			set
			{
				this.DefaultValue.ValueAsString = value;
			}
		}

		/// <summary>
		/// Gets or sets the value as double
		/// </summary>
		public override double ValueAsDouble
		{
			get
			{
				// Reads are scaled by the decimal places in the default formatter.
				return this.GetValueAsDoubleUsingFormatter();
			}

			set
			{
				this.SetValueAsDoubleUsingFormatter(value);
			}
		}

		/// <summary>
		/// Gets the default formatter for the variable
		/// </summary>
		public override string DefaultFormatter
		{
			get
			{
				return this.GetDefaultFormatter();
			}
		}

		/// <summary>
		/// Gets the default formatter for the value using the optional default formatter service
		/// </summary>
		/// <returns>The raw formatter</returns>
		private string GetDefaultFormatter()
		{
			// Without a definition, no default format exists.
			if (this._variableDefinition == null)
			{
				return null; // there is no default format of the value
			}

			string formatter = null;
			var formatType = this._variableDefinition.VarDefinition.FormatType;
			// A format type outside 0 to 2 falls through and returns null, the same as type 2.
			switch (formatType)
			{
				case 0: // the format value is the formatter
				{
					formatter = this._variableDefinition.VarDefinition.Format.ToString();
					break;
				}
				case 1: // the format is an index to a raw formatter
				{
					// Format holds an index here. It is turned into a short and looked up as a
					// non-system HMI index reference with slot 0.
					formatter = this._formatter.GetFormatter(this._referenceFactory.CreateHmiIndexReference(EndianBitConverter.ToInt16((object)this._variableDefinition.VarDefinition.Format), false, 0), this._variableDefinition.VarDefinition.DataType);
					break;
				}
				case 2: // the format is nothing, so return the default string formatter
				{
					formatter = null;
					break;
				}
			}

			return formatter;
		}

		/// <summary>
		/// Gets the value as a double using the default formatter
		/// </summary>
		/// <returns>The value</returns>
		private double GetValueAsDoubleUsingFormatter()
		{
			// The decimal-place count is parsed from the default formatter on every call. It
			// drives the scaling, so a changed formatter changes the result.
			return this.ScaledToDouble(VariableValueBase.ParseDecimalPlaces(this.DefaultFormatter), true);
		}

		/// <summary>
		/// Sets the value as a double using the default formatter
		/// </summary>
		/// <param name="value">The value to upstream</param>
		private void SetValueAsDoubleUsingFormatter(double value)
		{
			// Writes parse decimal places the same way as reads, so a value written and read back
			// goes through the same scale.
			this.SetScaledValue(value, VariableValueBase.ParseDecimalPlaces(this.DefaultFormatter), false);
		}
	}
}
