/*
 * Looks up a reference definition by a ushort id, index or definition index. Unlike the parameter
 * and variable lookups, none of these takes a slot.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IReferenceDefinitionObject
    {
        bool GetReferenceDefinitionById(ushort id, out IReferenceDefinition definition);

        bool GetReferenceDefinitionByIndex(ushort index, out IReferenceDefinition definition);

        bool GetReferenceDefinitionByDefinitionIndex(ushort index, out IReferenceDefinition definition);
    }
}
