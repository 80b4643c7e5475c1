/*
 * Converts between an enum type's members, their names and their int values, and returns the
 * type's default value instead of throwing when the input is not a defined member.
 */
namespace App {
    using System;
    
    
    public static class EnumHelper<TEnum> {
        
        public static TEnum ParseName(string name) {
            // Names are matched case-sensitively, and an undefined name yields default(TEnum).
            if (Enum.IsDefined(typeof(TEnum), name)) {
                return ((TEnum)(Enum.Parse(typeof(TEnum), name)));
            }
            return default(TEnum);
        }
        
        public static string GetName(TEnum value) {
            return Enum.GetName(typeof(TEnum), value);
        }
        
        private static bool IsDefinedValue(int value) {
            object boxed = Enum.ToObject(typeof(TEnum), value);
            // The value is accepted only when the enum defines it and its numeric value equals the
            // int passed in.
            return Enum.IsDefined(typeof(TEnum), boxed) && Convert.ToDecimal(boxed) == value;
        }
        
        public static TEnum FromValue(int value) {
            if (App.EnumHelper<TEnum>.IsDefinedValue(value)) {
                return ((TEnum)(Enum.ToObject(typeof(TEnum), value)));
            }
            return default(TEnum);
        }
        
        public static string FormatValue(int value) {
            if (App.EnumHelper<TEnum>.IsDefinedValue(value)) {
                // Defined values are formatted with a string from EncodedStrings, given the number
                // and its member name; other values become just the number as text.
                return string.Format(App.EncodedStrings.DecodeString(76543), value, App.EnumHelper<TEnum>.GetName(App.EnumHelper<TEnum>.FromValue(value)));
            }
            return value.ToString();
        }
    }
}
