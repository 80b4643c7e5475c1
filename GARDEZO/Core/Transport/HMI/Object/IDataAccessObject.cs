/*
 * Reads and writes variables through IMtrReference. GetVariableMtrs turns IMtnReference criteria
 * into such references, GetVariables returns their types and raw bytes, and the two setters write
 * either bytes or strings, each with a signed status.
 */
using System.Collections.Generic;

using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IDataAccessObject
    {
        bool GetVariables(IList<IMtrReference> mtrs, out IList<ushort> variableTypes,
            out IList<byte[]> values, out System.SByte status);

        bool GetVariableMtrs(IList<IMtnReference> criteria, out List<IMtrReference> mtrs, out System.SByte status);

        bool SetVariableValue(IMtrReference mtr, byte[] value, out System.SByte status);

        bool SetVariablesValues(IList<IMtrReference> mtrs, IList<System.String> values,
            out System.SByte status);
    }
}
