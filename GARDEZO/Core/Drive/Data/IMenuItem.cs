/*
 * Describes one parameter in the menu tree. Limits, value and choices come from IVariableItem; it
 * adds attributes, kind, default, a data type code, an identifier, a decimal count and formatted
 * text for a chosen property.
 */
using System;
using GARDEZO.Core.Common.Variable;

namespace GARDEZO.Core.Drive.Data
{
    [Flags]
    public enum Attributes
    {
        None = 0,
        ParameterValueNotSavedOverPowerOff = 1,
        PasswordProtected = 2,
        Dynamic = 3
    };

    public enum MenuItemType
    {
        Parameter,
        ReadOnlyParameter,
        ButtonParameter,
        SystemParameter,
        OptionBoardParameter
    }

    public interface IMenuItem : IMenuElement, IVariableItem
    {
        Attributes Attributes { get; }
        MenuItemType Type { get; }
        IVariableValue Default { get; }
        ushort DataType { get; }
        string Identifier { get; }
        byte NumberOfDecimals { get; }

        string GetFormattedValue(MenuItemProperty value);
    }
}
