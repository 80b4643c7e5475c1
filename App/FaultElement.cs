/*
 * Defines a fault element as a named value that also presents itself as a collection of child
 * elements. The base acts as a leaf with no children, and FaultElement is the concrete form built
 * from a name and a value.
 */
using System;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Platform.Data.Collection;

namespace App
{
	public abstract class FaultElementBase : IFaultElement, ICollection<IFaultElement>
	{ 
		private readonly string name;
		private readonly string value;

		protected FaultElementBase(string elementName = null, string elementValue = null)
		{
			name = elementName;
			value = elementValue;
		}

		#region ICollection implementation

		/// <summary>
		/// A leaf has no children, so both indexers throw NotSupportedException; because they are
		/// virtual, a derived type can override them along with Count and Contains.
		/// </summary>
		public virtual IFaultElement this[int index]
		{
			get { throw new NotSupportedException(); }
		}

		public virtual IFaultElement this[string name]
		{
			get { throw new NotSupportedException(); }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual bool Contains(string name)
		{
			return false;
		}

		#endregion

		#region IFaultElement implementation

		public virtual string Name
		{
			get { return name; }
		}

		public virtual string Value
		{
			get { return value; }
		}

		#endregion
	}

	public class FaultElement : FaultElementBase
	{
		public FaultElement(string elementName, string elementValue)
			: base(elementName, elementValue)
		{
		}
	}
}
