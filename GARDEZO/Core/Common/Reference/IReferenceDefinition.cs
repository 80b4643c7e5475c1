using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Common.Reference
{
    /// <summary>
    /// Informational structure for references.
    /// </summary>
    public interface IReferenceDefinition : IVariableDefinition
    {
        /// <summary>
        /// Index of the up key.
        /// </summary>
        ushort UpKeyIndex { get; }

        /// <summary>
        /// Index of the down key.
        /// </summary>
        ushort DownKeyIndex { get; }

        /// <summary>
        /// Reference to variable.
        /// </summary>
        ushort ActualValue { get; }
    }
}
