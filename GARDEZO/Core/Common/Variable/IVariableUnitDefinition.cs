namespace GARDEZO.Core.Common.Variable
{
    /// <summary>
    /// Definition of the unit of a <see cref="IVarDefinition"/>.
    /// </summary>
    public interface IVariableUnitDefinition
    {
        /// <summary>
        /// Unit text, conversion and index are all 16-bit codes.
        /// </summary>
        ushort UnitString { get; }
        ushort Conversion { get; }
        ushort Index { get; }
    }
}
