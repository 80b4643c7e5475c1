/*
 * String constants for variable-related names. Being const, each value is compiled into its
 * callers, so changing one means rebuilding them. Var, VarID and Value have the same strings as
 * the ColumnNames constants but are separate definitions.
 */
using System;

namespace App
{
    internal static class VariableXmlNames
    {
        public const String VarIndex = "VarIndex";
        public const String Var = "Var";
        public const String VarInstance = "VarInstance";
        public const String DataType = "DataType";
        public const String VarID = "VarID";
        public const String Value = "Value";
        public const String FormatSource = "FormatSource";
        public const String BoardType = "BoardType";
        public const String Slot = "Slot";
        public const String AppId = "AppId";
        public const String Firmware = "Firmware";
        public const String Date = "Date";
        public const String FreqConvType = "FreqConvType";
        public const String Target = "Target";
    }
}
