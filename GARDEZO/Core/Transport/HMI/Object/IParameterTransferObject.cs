/*
 * Fetches one parameter definition by short id, or returns a list of definitions with no success
 * flag.
 */
using System.Collections.Generic;

using GARDEZO.Core.Common.Parameter;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IParameterTransferObject
    {
        bool GetParameterDefinition(short id, out IParameterDefinition definition);

        List<IParameterDefinition> GetParameterDefinitions();
    }
}
