/*
 * Fetches a navigation group definition by reference number, from slot 0 unless another slot is
 * given.
 */
using GARDEZO.Core.Common.Parameter;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface INavigationDefinitionObject
    {
        bool GetNavigationDefinition(ushort reference, out INavigationGroupDefinition definition, byte slot = 0);
    }
}
