/*
 * Adds a read-only integer condition value to an IParameterRef parameter reference.
 */
using Safe.Core;

namespace App.SafetyConfig
{
    public interface IConditionalParameter : IParameterRef
    {
        int ParameterConditionValue
        {
            get;
        }
    }
}
