/*
 * Looks up a variable definition by short id, index or definition index. The two index lookups use
 * slot 0 unless another slot is given.
 */
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IVariableDefinitionObject
    {
        bool GetVariableDefinitionById(short id, out IVariableDefinition definition);

        bool GetVariableDefinitionByIndex(short index, out IVariableDefinition definition, byte slot = 0);

        bool GetVariableDefinitionByDefinitionIndex(short index, out IVariableDefinition definition, byte slot = 0);
    }
}
