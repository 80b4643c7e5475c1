namespace GARDEZO.Core.Common.Variable
{
    /// <summary>
    /// Informational structure about a value (variable) in SLAT.
    /// </summary>
    public interface IVariableDefinition
    {
        /// <summary>
        /// Id of the variable.
        /// </summary>
        short Id { get; }

        /// <summary>
        /// Definition of the variable.
        /// </summary>
        IVarDefinition VarDefinition { get; }

        /// <summary>
        /// Value of the variable.
        /// </summary>
        IVariableValue Value { get; }

        /// <summary>
        /// Name of the variable.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Unit of the variable.
        /// </summary>
        string Unit { get; }
    }
}
