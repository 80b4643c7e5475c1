/*
 * Looks up a parameter definition by id, index or definition index. Only the two index lookups
 * take a slot, which defaults to 0.
 */
using GARDEZO.Core.Common.Parameter;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IParameterDefinitionObject
    {
        bool GetParameterDefinitionById(ushort id, out IParameterDefinition definition);

        bool GetParameterDefinitionByIndex(ushort index, out IParameterDefinition definition, byte slot = 0);

        bool GetParameterDefinitionByDefinitionIndex(ushort index, out IParameterDefinition definition, byte slot = 0);
    }
}
