using System.Collections.Generic;
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Variable.Formatting
{
    /// <summary>
    /// Gives the formatter string of a variable.
    /// </summary>
    public interface IVariableValueFormatterService
    {
        string GetFormatter(IReference reference, ushort dataType = 0);
    }

    /// <summary>
    /// Gives formatters, texts and conversion pairs out of the device's tables.
    /// </summary>
    public interface IExtendedVariableValueFormatterService : IVariableValueFormatterService
    {
        IVariableValueFormatter GetVariableValueFormatter(ushort dataType);

        string GetText(IReference index);

        IEnumerable<IConversionPair> GetConversionPairs(IReference index);
    }

    /// <summary>
    /// Formatter of a data type and the members it is built of.
    /// </summary>
    public interface IVariableValueFormatter
    {
        string FormatterString { get; }

        IList<IVariableValueFormatterMember> Members { get; }
    }

    public interface IVariableValueFormatterMember
    {
        short Offset { get; }

        short DataType { get; }

        short TableSize { get; }

        string MemberName { get; }
    }

    /// <summary>
    /// A value and the name shown for it.
    /// </summary>
    public interface IConversionPair
    {
        string Name { get; }

        int Value { get; }

        bool IsVisible { get; }
    }

    /// <summary>
    /// Column names of the formatter table.
    /// </summary>
    public static class FormatterAttributeString
    {
        public const string NAME = "NAME";
    }
}
