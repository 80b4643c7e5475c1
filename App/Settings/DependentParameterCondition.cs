/*
 * A condition term that names one parameter through its SafetyParameterReference base, and holds a
 * list of operands it depends on plus an integer condition value. The internal constructor takes
 * only the parameter id from a source and leaves the function id Unknown. A subclass can use the
 * protected constructor to give a specific function id.
 */
using System.Collections.Generic;
using System.Text;

namespace App.Settings{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class DependentParameterCondition : SafetyParameterReference, IBinding, ICondition, IOperand, Encoder, ConditionTerm, IParameterSource
	{
		private System.Collections.Generic.IList<IOperand> dependedParameters;
		private int parameterConditionValue;
        
        /// <summary>
        /// parameterSource must not be null, because its ParameterId is read before any field is
        /// set.
        /// </summary>
        internal DependentParameterCondition(System.Collections.Generic.IList<IOperand> dependedParameters, IParameterSource parameterSource, int parameterConditionValue) : this(dependedParameters, parameterSource.ParameterId, ParameterKind.Unknown, parameterConditionValue)
        {
        }

        protected DependentParameterCondition(System.Collections.Generic.IList<IOperand> dependedParameters, ParameterId2 parameterId, ParameterKind functionId, int parameterConditionValue)
            : base(functionId, parameterId)
        {
            // The operand list is kept by reference, and DependedParameters hands out that same
            // list, so adding to it or clearing it anywhere changes this condition too.
            this.DependedParameters = dependedParameters;
            this.ParameterConditionValue = parameterConditionValue;
        }

		public System.Collections.Generic.IList<IOperand> DependedParameters
		{
			get
			{
				return this.dependedParameters;
			}

			private set
			{
				this.dependedParameters = value;
			}
		}

		public int ParameterConditionValue
		{
			get
			{
				return this.parameterConditionValue;
			}

			private set
			{
				this.parameterConditionValue = value;
			}
		}
	}
}
