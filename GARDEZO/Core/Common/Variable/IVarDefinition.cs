namespace GARDEZO.Core.Common.Variable
{
    public interface IVarDefinition
    {
        /// <summary>
        /// Index, name and format fields are unsigned 16-bit codes.
        /// </summary>
        ushort Index { get; }
        ushort NameString { get; }
        IVariableUnitDefinition Unit { get; }
        ushort FormatType { get; }
        ushort Format { get; }
        ushort DataType { get; }
        ushort Conversion { get; }
        /// <summary>
        /// Minimum and Maximum below are signed 32-bit.
        /// </summary>
        ushort MinMaxType { get; }

        /// <summary>
        /// Minimum allowed value.
        /// </summary>
        int Minimum { get; }

        /// <summary>
        /// Maximum allowed value.
        /// </summary>
        int Maximum { get; }

        /// <summary>
        /// Visible Lock.
        /// </summary>
        ushort VisibleLock { get; }
    }
}
