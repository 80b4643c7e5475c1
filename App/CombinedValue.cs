namespace App
{
	using System;
	
	/// <summary>
	/// A numeric value computed from two other values, evaluated again on every read of Value.
	/// </summary>
	public class CombinedValue : IVfsValue
	{
		#region Fields

		private readonly IVfsValue left, right;
		private readonly LongBinaryOperator operation;
		private String name;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Initializes a new instance of the <see cref="CombinedValue"/> class.
		/// </summary>
		/// <param name="left">The left value.</param>
		/// <param name="right">The right value.</param>
		/// <param name="operation">The operation.</param>
		public CombinedValue(IVfsValue left,
		                                         IVfsValue right, LongBinaryOperator operation)
		{
			this.left = left;
			this.right = right;
			this.operation = operation;
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public Int64 Value
		{
			// Both operands are read on every access, so changes in either are reflected and
			// nothing is cached.
			get
			{
				Int64 value1 = left.Value;
				Int64 value2 = right.Value;
				return operation.Invoke(value1, value2);
			}
		}

		/// <summary>
		/// Gets the value as string.
		/// </summary>
		/// <value>The value as string.</value>
		public String ValueAsString
		{
			// Always null, so writers treat this as a number packed with Size bytes.
			get { return null; }
		}

		/// <summary>
		/// Gets the size.
		/// </summary>
		/// <value>The size.</value>
		public Int32 Size
		{
			// Takes the larger operand size, so combining a 1-byte and a 4-byte value is written
			// in 4 bytes.
			get { return (left.Size < right.Size ? right.Size : left.Size); }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public String Name
		{
			// Never assigned in the shown code, so it stays null.
			get { return name; }
			private set { name = value; }
		}

		#endregion
	}
}
