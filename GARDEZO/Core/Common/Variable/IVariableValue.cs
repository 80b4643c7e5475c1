using System;
using GARDEZO.Core.Platform.Data.Collection;

namespace GARDEZO.Core.Common.Variable
{
    /// <summary>
    /// A value is also a collection of values, so values can nest.
    /// </summary>
    public interface IVariableValue : ICollection<IVariableValue>
    {
        ushort DataType { get; }

        /// <summary>
        /// Null means the formatter is not given; DefaultFormatter exposes the default one.
        /// </summary>
        string GetFormattedValue(string formatter = null);

        string DefaultFormatter { get; }

        [Obsolete("Try to use ValueAsString or ValueAsDouble instead!")]
        object UnformattedValue { get; set; }

        string ValueAsString { get; set; }
        double ValueAsDouble { get; set; }
        byte[] ValueAsBinary { get; set; }
        /// <summary>
        /// The date and time accessors are nullable, so null means no such value.
        /// </summary>
        DateTime? ValueAsDateTime { get; set; }
        TimeSpan? ValueAsTimeSpan { get; set; }

        VariableAttributes Attributes { get; }
    }

    /// <summary>
    /// Values 1 and 2 are distinct bits, so both can be set together (3).
    /// </summary>
    [Flags]
    public enum VariableAttributes
    {
        /// <summary>
        /// The value is hidden. (It has a visible lock)
        /// </summary>
        IsHidden = 1,

        /// <summary>
        /// Determines whether the value has a static string value. (DataType == VISIBLE_LOCK & Format == VISIBLE_TABLE_STR)
        /// </summary>
        HasStaticStringValue = 2
    }
}
