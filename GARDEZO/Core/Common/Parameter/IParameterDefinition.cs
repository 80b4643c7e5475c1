using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Common.Parameter
{
    public interface IParameterDefinition : IVariableDefinition
    {
        /// <summary>
        /// Parameter-Typ.
        /// </summary>
        ushort Class { get;}

        /// <summary>
        /// These are 16-bit indices into string and value tables, not the texts themselves.
        /// </summary>
        ushort ParameterValueIndex { get; }
        ushort NameStringIndex { get; }
        ushort UnitStringIndex { get; }

        /// <summary>
        /// Conversion to apply to the unit specified in <see cref="UnitStringIndex"/>.
        /// </summary>
        ushort ConversionForUnit { get; }

        /// <summary>
        /// Conversion to apply to parameter value.
        /// </summary>
        ushort ConversionIndex { get; }
        /// <summary>
        /// These descriptors are all unsigned 16-bit codes.
        /// </summary>
        ushort FormatType { get; }
        ushort Format { get; }
        ushort DataType { get; }
        ushort Conversion { get; }
        ushort MinMaxType { get; }
        ushort Task { get; }
        ushort ChangeLock { get; }
        ushort VisibleLock { get; }
        /// <summary>
        /// Limits and the step size are signed 32-bit, unlike the 16-bit descriptors above.
        /// </summary>
        int Minimum { get; }
        int Maximum { get; }
        int Increment { get; }
    }
}
