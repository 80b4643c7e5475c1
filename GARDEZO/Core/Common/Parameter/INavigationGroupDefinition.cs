/*
 * Variable definition for a navigation group, adding a letter, a text index and two ushort lock
 * fields.
 */
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Common.Parameter
{
    public interface INavigationGroupDefinition : IVariableDefinition
    {
        char Letter { get; }
        ushort TextIndex { get; }
        ushort VisibleLock { get; }
        ushort PasswordProtected { get; }
    }
}
