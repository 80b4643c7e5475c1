/*
 * A condition on whether a function exists. It points at that function's __EXISTS__ parameter,
 * uses the value 1 for true or 0 for false, and rejects Unknown as the function id.
 */
using System;

namespace App.Settings{
    using ParameterKind = Safe.Core.SafetyFunctionId;
    public class SafetyFunctionExistsCondition : SafetyFunctionCondition
	{
		internal SafetyFunctionExistsCondition(ParameterKind functionId, bool exists)
            : base(new SafetyParameterReference(functionId, ParameterId2.__EXISTS__), System.Convert.ToInt32(exists))
        {
            if (functionId == ParameterKind.Unknown)
            {
                throw new InvalidOperationException("Not allowed to construct SafetyFunctionExistsCondition with functionId value SafetyFunctionId.Unknown");
            }
        }
	}
}
