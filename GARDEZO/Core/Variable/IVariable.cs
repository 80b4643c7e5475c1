/*
 * A variable that can be addressed through each of the seven reference interfaces it extends, and
 * that also exposes names, a data type, an address and a read-only flag.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Variable
{
    public interface IVariable : IMtrReference, IIdReference, IIndexReference, IPMVReference, IDdcpReference,
        IFcReference, INameReference
    {
        string FullName { get; }

        string Name { get; }

        ushort DataType { get; }

        uint Address { get; }

        bool ReadOnly { get; }
    }
}
