/*
 * Names a parameter by its id together with a function id, both fixed at construction. The
 * source-based constructor keeps only the source's ParameterId and sets the function id to
 * Unknown.
 */
using System.Text;

namespace App.Settings{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class SafetyParameterReference : IOperand, IParameterSource, Encoder
	{
		private ParameterKind functionId;
		private ParameterId2 parameterId;
        
        /// <summary>
        /// A null parameterSource throws on reading ParameterId, before either field is set.
        /// </summary>
        internal SafetyParameterReference(IParameterSource parameterSource)
        {
            this.ParameterId = parameterSource.ParameterId;
            this.FunctionId = ParameterKind.Unknown;
        }

        internal SafetyParameterReference(ParameterKind functionId, ParameterId2 parameterId)
        {
            this.FunctionId = functionId;
            this.ParameterId = parameterId;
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

		public ParameterId2 ParameterId
		{
			get
			{
				return this.parameterId;
			}

			private set
			{
				this.parameterId = value;
			}
		}
	}
}
