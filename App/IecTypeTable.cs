/*
 * Maps numeric PLC data type codes to names, byte sizes and CLR types, and converts values between
 * CLR objects and raw byte buffers. Type numbers fall into three groups: the fixed types held in
 * the TypeInfos table, custom-length strings numbered 801 to 899 whose byte length is the number
 * minus 800, and the variable-length string 253, which is capped at 251 bytes. Most methods first
 * fold the two string groups onto the plain String number and then dispatch on it, so the table
 * and the switch statements have to agree on the same numbers. WriteValue calls ToBytes to marshal
 * a value, then resizes, truncates or pads the result for string types before copying it into the
 * caller's buffer. ReadValue goes the other way and returns a boxed value whose CLR type depends
 * on the switch case it hits.
 */
namespace App {

    using GARDEZO.Core.Variable;

    /// <summary>
    /// Methods for working with and converting TwinCAT3 PLC variables.
    /// </summary>
    public static class IecTypeTable {

        /// <summary>
        /// Byte size used for the variable-length string type, terminating zero included.
        /// WriteValue clamps to it, and ReadValue reads one byte fewer (250 characters) when no
        /// length is given.
        /// </summary>
        private const int MaxStringLength = 251;
        /// <summary>
        /// Type number of the variable-length string. Every string-aware method checks it by value,
        /// next to the 801 to 899 custom range.
        /// </summary>
        private const int VariableLengthStringType = 253;
        /// <summary>
        /// Custom-length strings start just above this base, because every check uses a strict
        /// greater-than. 800 itself is not a string type, and 801 to 899 give lengths of 1 to 99
        /// bytes, for example 881 gives 81.
        /// </summary>
        private const int CustomStringTypeBase = 800;
        /// <summary>
        /// Inclusive upper bound of the custom-length string range, so the longest custom string is
        /// 899 - 800 = 99 bytes.
        /// </summary>
        private const int CustomStringTypeMax = 899;
        /// <summary>
        /// Inclusive lower bound of the reserved range that IsReservedType checks. No other method
        /// in this class uses it.
        /// </summary>
        private const int ReservedTypeMin = 950;
        /// <summary>
        /// Inclusive upper bound of the reserved range, so 1500 itself counts as reserved.
        /// </summary>
        private const int ReservedTypeMax = 1500;

        /// <summary>
        /// Collection of statically defined supported data types
        /// </summary>
        private static readonly TypeInfo[] TypeInfos = new TypeInfo[22] {
            new TypeInfo(IecDataType.Bool, EncodedStrings.DecodeString(1341), 1, 0, 1),
            new TypeInfo(IecDataType.SInt8, EncodedStrings.DecodeString(1350), 1, sbyte.MinValue, sbyte.MaxValue),
            new TypeInfo(IecDataType.Int16, EncodedStrings.DecodeString(1359), 2, short.MinValue, short.MaxValue),
            new TypeInfo(IecDataType.DInt32, EncodedStrings.DecodeString(1366), 4, int.MinValue, int.MaxValue),
            new TypeInfo(IecDataType.LInt64, EncodedStrings.DecodeString(1375), 8, long.MinValue, long.MaxValue),
            new TypeInfo(IecDataType.USInt8, EncodedStrings.DecodeString(1384), 1, 0, byte.MaxValue),
            new TypeInfo(IecDataType.UInt16, EncodedStrings.DecodeString(1395), 2, 0, ushort.MaxValue),
            new TypeInfo(IecDataType.UDInt32, EncodedStrings.DecodeString(1404), 4, 0, uint.MaxValue),
            new TypeInfo(IecDataType.ULInt64, EncodedStrings.DecodeString(1415), 8, 0, ulong.MaxValue),
            new TypeInfo(IecDataType.Real4, EncodedStrings.DecodeString(1426), 4, -214748.3648, 214748.3647),
            new TypeInfo(IecDataType.LReal4, EncodedStrings.DecodeString(1435), 8, double.MinValue, double.MaxValue),

            // time
            new TypeInfo(IecDataType.Time, EncodedStrings.DecodeString(1446), 4, -214748.3648, 214748.3647),
            new TypeInfo(IecDataType.Date, EncodedStrings.DecodeString(1455), 16, 0, ulong.MaxValue),
            new TypeInfo(IecDataType.TimeOfDay, EncodedStrings.DecodeString(1464), 16, 0, ulong.MaxValue),
            new TypeInfo(IecDataType.DateAndTime, EncodedStrings.DecodeString(1487), 16, 0, ulong.MaxValue),

            // string and bitmask
            new TypeInfo(IecDataType.String, EncodedStrings.DecodeString(1514), 0, 0, 0),

            new TypeInfo(IecDataType.Byte8, EncodedStrings.DecodeString(1527), 1, 0, byte.MaxValue),
            new TypeInfo(IecDataType.Word16, EncodedStrings.DecodeString(1536), 2, 0, ushort.MaxValue),
            new TypeInfo(IecDataType.DWord32, EncodedStrings.DecodeString(1545), 4, 0, uint.MaxValue),
            new TypeInfo(IecDataType.LWord64, EncodedStrings.DecodeString(1556), 8, 0, ulong.MaxValue),

            // unknown
            new TypeInfo(IecDataType.Unknown, "", 0, 0, 0),
            new TypeInfo(IecDataType.Float, EncodedStrings.DecodeString(1567), 8, 0, ulong.MaxValue),
        };

        /// <summary>
        /// Given a defined ADS data type number, return the string name of the type
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static string GetTypeName(ushort typeNumber) {
            // string
            if (IsStringType(typeNumber))
                return TypeInfos[IecDataType.String - IecDataType.Bool].Name;

            // Zero and numbers above the table length give null rather than an index. Numbers in
            // range are used directly as positions after subtracting Bool's number, so this
            // depends on the table listing types in type-number order, starting with Bool.
            if (typeNumber == 0 || TypeInfos.Length < typeNumber)
                return null;

            // Worked case: if Bool is 1, type number 3 gives index 2, the third table entry.
            // String numbers never reach this line, because the check above already returned the
            // String entry's name for 253 and for 801 to 899.
            return TypeInfos[typeNumber - (ushort)IecDataType.Bool].Name;
        }

        /// <summary>
        /// Reverse lookup by exact, case-sensitive name match, scanning the table in order and
        /// returning the first hit. A null name never equals a table name, so it falls through to
        /// 0, the same result as an unknown name.
        /// </summary>
        public static ushort GetTypeNumber(string typeName) {
            foreach (TypeInfo typeDef in TypeInfos) {
                if (typeDef.Name.Equals(typeName)) {
                    // The enum value is narrowed to ushort, matching the ushort type numbers that
                    // the other lookup methods take.
                    return (ushort)typeDef.TypeNumber;
                }
            }

            // 0 is the not-found result, and GetTypeName treats 0 as having no name.
            return 0;
        }

        /// <summary>
        /// Reports a number as reserved if it lies in the time group (Time through DateAndTime
        /// inclusive) or in 950 to 1500 inclusive. Any other number, string types included, gives
        /// false.
        /// </summary>
        public static bool IsReservedType(ushort typeNumber) {
            // Relies on Time, Date, TimeOfDay and DateAndTime having consecutive enum numbers,
            // since only the two ends of the group are compared.
            if (typeNumber >= (ushort)IecDataType.Time && typeNumber <= (ushort)IecDataType.DateAndTime)
                return true;

            // Both bounds are inclusive, so 950 and 1500 are reserved while 949 and 1501 are not.
            if (ReservedTypeMin <= typeNumber &&
                typeNumber <= ReservedTypeMax)
                return true;

            return false;
        }

        /// <summary>
        /// Linear search of the table by type number, returning null when nothing matches. Both
        /// string groups are rewritten to String first, so they all share the String entry and its
        /// size of 0.
        /// </summary>
        private static TypeInfo FindTypeInfo(ushort typeNumber) {
            // string types with custom length have same structure as string type
            if (CustomStringTypeBase < typeNumber &&
                typeNumber <= CustomStringTypeMax || typeNumber == VariableLengthStringType)
                typeNumber = (ushort)IecDataType.String;

            // The scan compares the enum cast to ushort, so entries are matched by number, not by
            // their position in the table.
            foreach (TypeInfo typeDef in TypeInfos) {
                if ((ushort)typeDef.TypeNumber == typeNumber)
                    return typeDef;
            }

            // Null here makes GetSizeInBytes fall back to a size of 0.
            return null;
        }

        /// <summary>
        /// Given a defined data type, return its size
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static int GetSizeInBytes(ushort typeNumber) {
            // custom length string
            if (CustomStringTypeBase < typeNumber &&
                typeNumber <= CustomStringTypeMax)
                return typeNumber - CustomStringTypeBase;

            // The variable-length string reports the full 251-byte cap. The size actually written
            // can be smaller, because WriteValue can pass a shorter length.
            if (typeNumber == VariableLengthStringType)
                return MaxStringLength;

            // Only numbers that are not custom or variable strings reach this lookup, so the
            // string rewrite inside FindTypeInfo matters here only for plain String, whose table
            // size is 0.
            TypeInfo dataType = FindTypeInfo(typeNumber);

            // Unknown numbers give 0 rather than an exception. Worked cases: 810 gives 10, 253
            // gives 251, String gives 0, and a number missing from the table gives 0.
            if (dataType == null)
                return 0;
            else
                return dataType.SizeInBytes;
        }

        /// <summary>
        /// Given a defined data type, return its system type
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static System.Type GetClrType(ushort typeNumber) {
            // custom length string
            if (CustomStringTypeBase < typeNumber &&
                typeNumber <= CustomStringTypeMax || typeNumber == VariableLengthStringType)
                typeNumber = 16;

            // The number is cast to the enum without any range check, so any value without a
            // matching case, including Date, TimeOfDay and DateAndTime, ends up in the default
            // branch.
            switch ((IecDataType)typeNumber) {
                case IecDataType.Bool:
                    // Bool maps to bool here, while ReadValue returns a boxed byte for Bool.
                    // Callers comparing the two get different CLR types.
                    return typeof(bool);

                case IecDataType.SInt8:
                    return typeof(sbyte);

                case IecDataType.DInt32:
                    return typeof(System.Int32);

                case IecDataType.UDInt32:
                    return typeof(System.UInt32);

                case IecDataType.Int16:
                    return typeof(System.Int16);

                case IecDataType.LInt64:
                    return typeof(System.Int64);

                case IecDataType.LReal4:
                    return typeof(double);

                case IecDataType.ULInt64:
                    return typeof(System.UInt64);

                case IecDataType.Real4:
                    // Real4 maps to double, not float, matching ReadValue, which reads Real4 with
                    // ReadScaledDouble.
                    return typeof(double);

                case IecDataType.USInt8:
                    return typeof(byte);

                case IecDataType.String:
                    return typeof(string);

                case IecDataType.Time:
                    // Time is also reported as double, because it is read with ReadScaledDouble in
                    // the same way as Real4.
                    return typeof(double);

                case IecDataType.UInt16:
                    return typeof(System.UInt16);

                case IecDataType.Byte8:
                    return typeof(byte);
                case IecDataType.Word16:
                    return typeof(System.UInt16);
                case IecDataType.DWord32:
                    return typeof(System.UInt32);
                case IecDataType.LWord64:
                    return typeof(System.UInt64);

                case IecDataType.Float:
                    // Float is the only case that maps to float, and ReadValue reads it with
                    // ReadSingle.
                    return typeof(float);

                default:
                    // Unsupported numbers throw NotImplementedException, with the number formatted
                    // into the message.
                    throw new System.NotImplementedException(string.Format(EncodedStrings.DecodeString(1274), (object)typeNumber));
            }
        }

        /// <summary>
        /// Place a System data value into a TwinCAT memory buffer based on the provided ADS type
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="typeNumber"></param>
        /// <param name="bigEndian"></param>
        /// <param name="value"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static void WriteValue(byte[] buffer, int offset, ushort typeNumber, bool bigEndian, object value, int length = 0) {
            // The value is marshalled first. String types come back with the plain String
            // encoding, and the length handling below then adjusts that byte array.
            byte[] normalizedValue = ToBytes(value, typeNumber, bigEndian);

            // custom length string: the normalized value is resized to the desired string length, copying as much of
            // the normalized value as fits
            if (CustomStringTypeBase < typeNumber &&
                typeNumber <= CustomStringTypeMax) {
                // A length of 0 means the caller did not specify one, so the length encoded in the
                // type number is used, for example 820 gives 20 bytes.
                if (length == 0)
                    length = typeNumber - CustomStringTypeBase;

                // When the sizes differ, a zero-filled array of the target length is allocated
                // before length is reduced. A short value therefore keeps its zero tail, and a
                // long value is cut at length bytes.
                if (normalizedValue.Length != length) {
                    byte[] truncVal = new byte[length];

                    // Lowering length to the value's size only limits the copy. The array written
                    // out still has the full target length.
                    if (normalizedValue.Length < length)
                        length = normalizedValue.Length;

                    // Worked case: a 5-byte value with type 810 ends up as 10 bytes, 5 copied and
                    // 5 zero. A 15-byte value keeps only its first 10 bytes.
                    System.Buffer.BlockCopy(normalizedValue, 0, truncVal, 0, length);
                    normalizedValue = truncVal;
                }
            }

            // variable length string: fit the normalized value into the desired length and always end it with a
            // terminating zero
            else if (typeNumber == VariableLengthStringType) {
                // no custom length provided: use normalized value length plus terminating zero
                if (length == 0)
                    length = normalizedValue.Length + 1;

                // always fit into our max size
                if (length > MaxStringLength)
                    length = MaxStringLength;

                // After this step, normalizedValue always has exactly length bytes, so the padding
                // loop at the end never runs for this string type.
                if (normalizedValue.Length != length) {
                    byte[] truncVal = new byte[length];

                    // Copies only as many bytes as fit. With a 2-byte limit, a 3-byte value keeps
                    // its first 2 bytes before the last one is zeroed.
                    if (normalizedValue.Length > length)
                        System.Buffer.BlockCopy(normalizedValue, 0, truncVal, 0, length);
                    else if (normalizedValue.Length < length)
                        System.Buffer.BlockCopy(normalizedValue, 0, truncVal, 0, normalizedValue.Length);

                    // Worked case: if ToBytes yields 3 bytes and no length is given, length
                    // becomes 4, a 4-byte zeroed array receives the 3 bytes, and the last byte
                    // stays 0.
                    normalizedValue = truncVal;
                }

                // The last byte is always overwritten with zero, even when the value already
                // fitted exactly. With an explicit length of 2, a 2-byte value keeps only its
                // first byte followed by the zero.
                if (normalizedValue.Length > 0)
                    normalizedValue[normalizedValue.Length - 1] = 0;
            }

            // The caller's buffer must have room for normalizedValue.Length bytes from offset;
            // Buffer.BlockCopy throws otherwise. Nothing after this point writes into the buffer
            // unless length is larger.
            System.Buffer.BlockCopy(normalizedValue, 0, buffer, offset, normalizedValue.Length);

            // For the string types, normalizedValue already has the target length here. Only other
            // types reach the zero fill, when the caller passes a length larger than the value's
            // byte size.
            if (length <= normalizedValue.Length)
                return;

            // custom length string: normalized value produced may be less than appropriate length; fill it out with zeros
            for (int b = offset + normalizedValue.Length; b < offset + length; b++)
                buffer[b] = 0;
        }

        /// <summary>
        /// Given a buffer containing value of a defined type, get the associated System type value out of the buffer
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="typeNumber"></param>
        /// <param name="bigEndian"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static object ReadValue(byte[] buffer, int offset, ushort typeNumber, bool bigEndian, int length = 0) {
            // due to fixed max string length of strings within TwinCAT, set the max length of string types whose length was unknown to the max length
            // and also fix the type (string length of zero means not specified)
            if (typeNumber == VariableLengthStringType) {
                // A given length counts the terminating zero, so one is subtracted and only the
                // characters are read. With no length, the cap minus the terminator, 250, is used.
                if (length == 0)
                    length = MaxStringLength - 1;
                else
                    length--;

                // Rewriting to String before the custom-range check means a 253 type never takes
                // the custom branch below.
                typeNumber = (ushort)IecDataType.String;
            }

            // custom string length: assume STRING and use the custom length unless a length was provided
            if (CustomStringTypeBase < typeNumber &&
                typeNumber <= CustomStringTypeMax) {
                // Same default as in WriteValue: the length encoded in the type number, for
                // example 805 reads 5 bytes.
                if (length == 0)
                    length = typeNumber - CustomStringTypeBase;

                typeNumber = (ushort)IecDataType.String;
            }

            // Dispatch uses the raw ushort, so the types that ToBytes handles but this switch does
            // not (Date, TimeOfDay, DateAndTime) throw here.
            switch (typeNumber) {
                case (ushort)IecDataType.Bool:
                    // Bool is returned as the raw byte, boxed as byte, so any non-zero byte comes
                    // back unchanged rather than as true.
                    return buffer[offset];

                case (ushort)IecDataType.Byte8:
                    return buffer[offset];

                case (ushort)IecDataType.DInt32:
                    return EndianBitConverter.ReadInt32(buffer, offset, bigEndian);

                case (ushort)IecDataType.DWord32:
                    return EndianBitConverter.ReadUInt32(buffer, offset, bigEndian);

                case (ushort)IecDataType.Int16:
                    return EndianBitConverter.ReadInt16(buffer, offset, bigEndian);

                case (ushort)IecDataType.LInt64:
                    return EndianBitConverter.ReadInt64(buffer, offset, bigEndian);

                case (ushort)IecDataType.LReal4:
                    return EndianBitConverter.ReadDouble(buffer, offset, bigEndian);

                case (ushort)IecDataType.LWord64:
                    return EndianBitConverter.ReadUInt64(buffer, offset, bigEndian);

                case (ushort)IecDataType.Real4:
                    // Real4 and Time are both read with ReadScaledDouble, the counterpart of the
                    // GetBytes overload that ToBytes calls with a third argument of true for these
                    // two types.
                    return EndianBitConverter.ReadScaledDouble(buffer, offset, bigEndian);

                case (ushort)IecDataType.SInt8:
                    // The byte is reinterpreted as signed, for example 0xFF reads as -1.
                    return (sbyte)buffer[offset];

                case (ushort)IecDataType.String:
                    // The string is read from offset using the length settled above; the endian
                    // flag plays no part.
                    return EndianBitConverter.ReadCString(buffer, offset, length);

                case (ushort)IecDataType.Time:
                    return EndianBitConverter.ReadScaledDouble(buffer, offset, bigEndian);

                case (ushort)IecDataType.UDInt32:
                    return EndianBitConverter.ReadUInt32(buffer, offset, bigEndian);

                case (ushort)IecDataType.UInt16:
                    return EndianBitConverter.ReadUInt16(buffer, offset, bigEndian);

                case (ushort)IecDataType.ULInt64:
                    return EndianBitConverter.ReadUInt64(buffer, offset, bigEndian);

                case (ushort)IecDataType.USInt8:
                    return buffer[offset];

                case (ushort)IecDataType.Word16:
                    return EndianBitConverter.ReadUInt16(buffer, offset, bigEndian);

                case (ushort)IecDataType.Float:
                    return EndianBitConverter.ReadSingle(buffer, offset, bigEndian);

                default:
                    // Same exception and message format as in GetClrType and ToBytes.
                    throw new System.NotImplementedException(string.Format(EncodedStrings.DecodeString(1274), (object)typeNumber));
            }
        }

        /// <summary>
        /// Given a value of a System type, marshal it into a TwinCAT byte buffer based on the type hint
        /// </summary>
        /// <param name="value"></param>
        /// <param name="typeNumber"></param>
        /// <param name="bigEndian"></param>
        /// <returns></returns>
        public static byte[] ToBytes(object value, ushort typeNumber, bool bigEndian) {
            // The two string groups are folded onto String, and && binds tighter than ||, so the
            // test is (801 to 899) or 253.
            if (typeNumber > CustomStringTypeBase &&
                typeNumber <= CustomStringTypeMax || typeNumber == VariableLengthStringType)
                typeNumber = (ushort)IecDataType.String;

            switch (typeNumber) {
                case (ushort)IecDataType.Bool:
                    // Conversion goes through Convert.ToByte, so true becomes 1 and false becomes
                    // 0. Numeric or string input outside 0 to 255 makes Convert throw
                    // OverflowException.
                    return EndianBitConverter.GetBytes(System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Byte8:
                    return EndianBitConverter.GetBytes(System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Date:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt64(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.DateAndTime:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt64(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.DInt32:
                    // The signed 16-, 32- and 64-bit integer cases convert through
                    // EndianBitConverter.ConvertTo, while the other numeric cases use
                    // System.Convert with the invariant culture.
                    return EndianBitConverter.GetBytes((int)EndianBitConverter.ConvertTo<int>(value), bigEndian);

                case (ushort)IecDataType.DWord32:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt32(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Int16:
                    return EndianBitConverter.GetBytes((short)EndianBitConverter.ConvertTo<System.Int16>(value), bigEndian);

                case (ushort)IecDataType.LInt64:
                    return EndianBitConverter.GetBytes((long)EndianBitConverter.ConvertTo<long>(value), bigEndian);

                case (ushort)IecDataType.LReal4:
                    // The invariant culture means string input such as "1.5" is parsed with a dot
                    // as the decimal separator, whatever the machine's locale.
                    return EndianBitConverter.GetBytes(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.LWord64:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt64(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Real4:
                    return EndianBitConverter.GetBytes(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian, true);

                case (ushort)IecDataType.SInt8:
                    return EndianBitConverter.GetBytes(System.Convert.ToSByte(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.String:
                    // Strings are always encoded with the big-endian flag set to false, whatever
                    // the caller passed. A null value becomes an empty string through
                    // Convert.ToString.
                    return EndianBitConverter.GetBytes(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), false);

                case (ushort)IecDataType.Time:
                    return EndianBitConverter.GetBytes(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian, true);

                case (ushort)IecDataType.TimeOfDay:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt64(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.UDInt32:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt32(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.UInt16:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.ULInt64:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt64(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.USInt8:
                    return EndianBitConverter.GetBytes(System.Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Word16:
                    return EndianBitConverter.GetBytes(System.Convert.ToUInt16(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                case (ushort)IecDataType.Float:
                    // Float converts to a single-precision value, so a double input loses
                    // precision here.
                    return EndianBitConverter.GetBytes(System.Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture), bigEndian);

                default:
                    throw new System.NotImplementedException(string.Format(EncodedStrings.DecodeString(1274), (object)typeNumber));
            }
        }

        /// <summary>
        /// Validate input is in supported list
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static bool IsSupportedType(int typeNumber) {
            // Takes an int, so negative numbers, 0 and anything above 22, including every
            // string-type number such as 253 or 801, give false.
            if (typeNumber <= 0 || typeNumber > 22)
                return false;

            // Numbers 12 through 16 inclusive are excluded: 12 to 15 are the range that
            // IsReservedType treats as reserved, and 16 (STRING) is not numeric, so callers show
            // it as text.
            return typeNumber < 12 || typeNumber > 16;
        }

        /// <summary>
        /// Returns if is string or custom length string
        /// </summary>
        /// <param name="typeNumber"></param>
        /// <returns></returns>
        public static bool IsStringType(int typeNumber) {
            // Worked cases: 16 and 253 are strings, 801 and 899 are strings, while 800 and 900 are
            // not, because the lower bound is strict.
            if ((CustomStringTypeBase < typeNumber && typeNumber <= CustomStringTypeMax) || typeNumber == (ushort)IecDataType.String || typeNumber == VariableLengthStringType)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Type definition class
        /// </summary>
        private class TypeInfo {
            /// <summary>
            /// ctor
            /// </summary>
            public TypeInfo(IecDataType typeNumber, string name, int sizeInBytes, double min, double max) {
                // The constructor assigns through the public properties. None of the shown code
                // changes an entry after the table is built.
                TypeNumber = typeNumber;
                Name = name;
                SizeInBytes = sizeInBytes;
                Min = min;
                Max = max;
            }

            /// <summary>
            /// Backing fields for the properties below. Min and Max hold the value range given for
            /// each entry in the table.
            /// </summary>
            private System.String name;
            private IecDataType typeNumber;
            private System.Int32 sizeInBytes;
            private System.Double min;
            private System.Double max;

            /// <summary>
            /// Name is compared with string.Equals in GetTypeNumber, so it must never be null. The
            /// Unknown entry uses an empty string rather than null.
            /// </summary>
            public string Name { get => name; set => name = value; }
            public IecDataType TypeNumber { get => typeNumber; set => typeNumber = value; }
            public int SizeInBytes { get => sizeInBytes; set => sizeInBytes = value; }
            public double Min { get => min; set => min = value; }
            public double Max { get => max; set => max = value; }
        }
    }
}
