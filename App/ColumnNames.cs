/*
 * String constants naming the tags and columns the program refers to, so each spelling is written
 * in one place and shared by all code that reads or writes those names.
 */
using System;

namespace App
{
    /// <summary>
    /// These are const fields, so C# copies each value into every calling assembly at build time,
    /// and changing one means rebuilding those callers too.
    /// </summary>
    public static class ColumnNames
    {
        public const string ModuleTag = "_MODULE";
        public const string TableTag = "_TABLE";
        public const string TitlePtr = "titlePtr";
        public const string Table = "Table";
        public const string Var = "Var";
        public const string VarID = "VarID";
        public const string VarName = "VarName";
        public const string Type = "Type";
        public const string Address = "Address";
        public const string VisibleLock = "VisibleLock";
        public const string Text = "Text";
        public const string Help = "Help";
        public const string Attributes = "Attributes";
        public const string Min = "Min";
        public const string Max = "Max";
        public const string ConvPairTable = "ConvPairTable";
        public const string UnitConvPairTable = "UnitConvPairTable";
        public const string Value = "Value";
        public const string Initial = "Initial";
        public const string UnitText = "UnitText";
        public const string UnitCPVar = "UnitCPVar";
        public const string Offset = "Offset";
        public const string MemberName = "MemberName";
        public const string TableSize = "TableSize";
        public const string Format = "Format";
    }
}
