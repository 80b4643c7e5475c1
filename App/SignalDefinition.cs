/*
 * Immutable description of one logged signal: its name, optional reference, data type code,
 * category, comment and a read-only flag. The shorter constructors all forward to the full one.
 */
using System;

namespace App {
	using GARDEZO.Core.Datalogger;
	using GARDEZO.Core.Common.Reference;
	
	public class SignalDefinition : IDataloggerSignal {
		/// <summary>
		/// Used when there is no reference: Reference is null and the signal is not read-only.
		/// </summary>
		public SignalDefinition(uint ValueType, string Name, SignalCategoryType Category, string Comment)
		: this(ValueType, Name, null, Category, Comment, false) { }
		
		/// <summary>
		/// Both type code and reference are left unset, so DataType becomes 0 and Reference null.
		/// </summary>
		public SignalDefinition(string Name, SignalCategoryType Category, string Comment)
		: this(0, Name, null, Category, Comment, false) { }
		
		public SignalDefinition(string Name, IReference Reference, SignalCategoryType Category, string Comment)
		: this(0, Name, Reference, Category, Comment, false) { }
		
		public SignalDefinition(uint ValueType, string Name, IReference Reference, SignalCategoryType Category, string Comment, bool ReadOnly = false) {
			_ValueType = ValueType;
			_Reference = Reference;
			_Name = Name;
			_Category = Category;
			_Comment = Comment;
			_ReadOnly = ReadOnly;
		}
		
		readonly private string _Name;
		public string Name { get { return _Name; } }
		
		readonly private IReference _Reference;
		public IReference Reference { get { return _Reference; } }
		
		readonly private uint _ValueType;
		/// <summary>
		/// DataType exposes the value passed as ValueType to the constructor.
		/// </summary>
		public uint DataType { get { return _ValueType; } }
		
		readonly private SignalCategoryType _Category;
		public SignalCategoryType Category { get { return _Category; } }
		
		readonly private bool _ReadOnly;
		public bool IsReadOnlyParameter { get { return _ReadOnly; } }
		
		readonly private string _Comment;
		public string Comment { get { return _Comment; } }
	}
}
