/*
 * Shared string constants naming the variable, value and text fields.
 */
namespace App
{
    internal static class FieldNames
    {
        public const string VariableName = "Variable";
        public const string ValueName = "Value";
        public const string TextName = "Text";
    }
}
