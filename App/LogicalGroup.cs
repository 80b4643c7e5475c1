/*
 * Holds one logical operator together with the relational conditions it joins as a trigger
 * building block; both are fixed at construction.
 */
using System.Collections.Generic;

namespace App {
	using GARDEZO.Core.Datalogger;
	using GARDEZO.Core.Datalogger.Trigger;
	
	public class LogicalGroup : ILogicalOperation {
		/// <summary>
		/// The list is stored by reference, not copied, so later changes made by the caller show
		/// through RelationalOperations.
		/// </summary>
		public LogicalGroup(LogicalOperator LogicalOperation, IList<IRelationalOperation> RelationalOperations) {
			this.LogicalOperation = LogicalOperation;
			this.RelationalOperations = RelationalOperations;
		}
		
		private LogicalOperator _LogicalOperation;
		public LogicalOperator LogicalOperation { get { return _LogicalOperation; } private set { _LogicalOperation = value; } }
		
		private IList<IRelationalOperation> _RelationalOperations;
		public IList<IRelationalOperation> RelationalOperations { get { return _RelationalOperations; } private set { _RelationalOperations = value; } }
	}
}
