/*
 * Extends ParameterCondition with a function id, so the condition names both a parameter and a
 * function. The two-argument source constructor passes a null encoder to the three-argument one,
 * which falls back to Unknown.
 */
using System.Text;

namespace App.Settings{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class SafetyFunctionCondition : ParameterCondition, ICondition, IOperand, Encoder, ConditionTerm, IParameterSource
	{
		private ParameterKind functionId;

		internal SafetyFunctionCondition(IParameterSource parameterSource, int parameterConditionValue)
            : this(parameterSource, null, parameterConditionValue)
        {
        }

		internal SafetyFunctionCondition(IParameterSource parameterSource, Encoder functionCondition, int parameterConditionValue)
            : base(parameterSource, parameterConditionValue)
        {
            // A null functionCondition is the normal path for the two-argument constructor, and it
            // gives FunctionId Unknown instead of throwing.
            if (functionCondition == null)
            {
                this.FunctionId = ParameterKind.Unknown;
                return;
            }
            this.FunctionId = functionCondition.FunctionId;
        }

		/// <summary>
		/// Both ids come from the reference, so its function id is kept rather than reset to
		/// Unknown.
		/// </summary>
		internal SafetyFunctionCondition(SafetyParameterReference parameterReference, int parameterConditionValue)
            : base(parameterReference.ParameterId, parameterConditionValue)
        {
            this.FunctionId = parameterReference.FunctionId;
        }

		public ParameterKind FunctionId
		{
			get
			{
				return this.functionId;
			}

			private set
			{
				this.functionId = value;
			}
		}
	}
}
