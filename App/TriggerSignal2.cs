/*
 * Makes one object serve as both a datalogger signal and the trigger defined on it, pairing the
 * signal's identity with the logical operations that fire on it. The protected constructor copies
 * the base signal's data type, name, reference, category and comment into SignalDefinition and
 * stores the operation list. The internal constructor wraps a single operation in a one-element
 * list.
 */
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Variable;
using System;
using System.Collections.Generic;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Trigger;

namespace App
{
	public class TriggerSignal2 : SignalDefinition, IDataloggerTrigger, IDataloggerSignal
	{
		private IList<ILogicalOperation> logicOperations = null;
		
		protected TriggerSignal2(IDataloggerSignal baseSignal, IList<ILogicalOperation> logicOperations) : base(baseSignal.DataType, baseSignal.Name, baseSignal.Reference, baseSignal.Category, baseSignal.Comment, false)
		{
			this.LogicalOperations = logicOperations;
		}

		/// <summary>
		/// A trigger on baseSignal with a single logical operation.
		/// </summary>
		internal TriggerSignal2(IDataloggerSignal baseSignal, ILogicalOperation logicOperation) : this(baseSignal, new List<ILogicalOperation> { logicOperation })
		{
		}
		
		public IList<ILogicalOperation> LogicalOperations
		{
			get { return logicOperations; }
			private set { logicOperations = value; }
		}

	    public virtual string ToolComment {
		    get { throw new NotImplementedException(EncodedStrings.DecodeString(68731)); }
	    }
	}
}
