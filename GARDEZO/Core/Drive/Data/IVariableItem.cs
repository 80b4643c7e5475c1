/*
 * Value side of a parameter: ValueType classifies it as string, numeric, choice-list or custom,
 * and Min, Max, Value, Unit and Format describe it. GetChoiceList takes an array index that
 * defaults to 0.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace GARDEZO.Core.Drive.Data
{
    public enum MenuItemProperty
    {
        Value,
        Min,
        Max,
        Default
    }

    public enum MenuItemValueType
    {
        String,
        Numeric,
        ChoiceList,
        Custom
    }

    public interface IVariableItem
    {
        MenuItemValueType ValueType { get; }
        IVariableValue Min { get; }
        IVariableValue Max { get; }
        IVariableValue Value { get; }

        string Unit { get; }
        string Format { get; }

        IList<IConversionPair> GetChoiceList(int arrayIndex = 0);
    }
}
