namespace GARDEZO.Core.Common.Reference
{
    /// <summary>
    /// Reference of a variable using its identifier.
    /// </summary>
    public interface IIdReference
    {
        /// <summary>
        /// Identifier
        /// </summary>
        short Id { get; }
    }
}
