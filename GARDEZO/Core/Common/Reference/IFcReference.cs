namespace GARDEZO.Core.Common.Reference
{
    /// <summary>
    /// Only the number is required to be non-zero. Index and setup use 0 for "not used", and
    /// LastParameterIndex is the only settable member.
    /// </summary>
    public interface IFcReference
    {
        /// <summary>
        /// Parameter or menu number, must be greater than 0.
        /// </summary>
        ushort ParameterOrMenuNumber { get; }

        /// <summary>
        /// Vector index, set to 0 if not used.
        /// </summary>
        byte ParameterIndex { get; }

        /// <summary>
        /// Vector set up, set to 0 if not used.
        /// </summary>
        byte ParameterSetup { get; }

        /// <summary>
        /// Derived parameters need this one for last index.
        /// </summary>
        byte LastParameterIndex { get; set; }
    }
}
