/*
 * Converts between text values and byte encodings for a numbered set of data types, and keeps a
 * table of each type's name, size in bytes and numeric range. The constructor fills that table
 * once through InitializeTypes, and the lookup, formatting and range methods all read it, each
 * scanning its values for a match. TryEncodeValue parses a string into bytes and TryDecodeValue
 * turns bytes back into a string. Both read the byte-order flag at call time, so the flag must
 * match between an encode and the decode of its result. Type numbers 801 to 899 are fixed-length
 * strings: for metadata lookups they are treated as type 16, and their length is the number minus
 * 800. TryParseValue checks user text and returns a boxed value of the matching CLR type without
 * producing bytes.
 */
namespace CommUtils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Holds the type table and the byte-order flag. Each call reads them, and the byte-order flag
    /// can be changed at any time through LittleEndian.
    /// </summary>
    [Serializable]
    public class IECTypeConverter
    {
        private const string DecimalsNotAllowedMessage = "Decimals are not allowed.";
        private const string NegativeNotAllowedMessage = "Negative value is not allowed.";
        /// <summary>
        /// Keyed by enum value, but every lookup by number or by name scans Values in a loop
        /// instead of indexing the dictionary. Dictionary.Add throws on a duplicate key, so each
        /// enum value may be registered only once.
        /// </summary>
        private Dictionary<IECDataTypes, IECType> _types = new Dictionary<IECDataTypes, IECType>();
        /// <summary>
        /// True means encoded values use little-endian byte order. The parameterless constructor
        /// keeps this default.
        /// </summary>
        private bool m_littleEndian = true;

        /// <summary>
        /// Sets the byte order before the table is built. The flag can still be changed later
        /// through LittleEndian.
        /// </summary>
        public IECTypeConverter(bool enableLittleEndian)
        {
            this.m_littleEndian = enableLittleEndian;
            this.InitializeTypes();
        }

        public IECTypeConverter()
        {
            this.InitializeTypes();
        }

        /// <summary>
        /// True for 1 to 11 and 17 to 20, and false for 12 to 16, zero, negatives and anything
        /// above 20. For example, 12 fails the inner test and returns false, while 17 passes both
        /// tests.
        /// </summary>
        public bool IsBasicTypeNumber(int typeNumber)
        {
            if ((typeNumber > 0) && (typeNumber <= 20))
            {
                if ((typeNumber < 12) || (typeNumber > 16))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts exactly five numbers: 1, 17, 18, 19 and 20. Every other value returns false.
        /// </summary>
        public bool IsBitStringType(int typeNumber)
        {
            if (((typeNumber == 1) || (typeNumber == 0x11)) || ((typeNumber == 0x12) || ((typeNumber == 0x13) || (typeNumber == 20))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects every enum value whose underlying number lies between 1 and 899 inclusive. This
        /// leaves out zero and negative members, and every member numbered 900 or above. The list
        /// follows the order in which Enum.GetValues returns the members.
        /// </summary>
        public List<IECDataTypes> GetStandardDataTypes()
        {
            List<IECDataTypes> list = new List<IECDataTypes>();
            // Enumerates the non-generic array by hand, and the finally block disposes the
            // enumerator if it implements IDisposable, in the same way a foreach over an
            // IEnumerable does.
            IEnumerator enumerator = Enum.GetValues(typeof(IECDataTypes)).GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IECDataTypes dataType = (IECDataTypes) enumerator.Current;
                    if ((int) dataType > 0)
                    {
                        if ((int) dataType < 900)
                        {
                            list.Add(dataType);
                        }
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            return list;
        }

        public string DescribeType(IECDataTypes typeNumber)
        {
            return this.DescribeType((int) typeNumber);
        }

        /// <summary>
        /// A number that is a defined enum member gives the member name in upper case, with the
        /// number placed between two decoded pieces of text. Any other number, such as 5000 when no
        /// member has that value, gives just its decimal digits.
        /// </summary>
        public string DescribeType(int typeNumber)
        {
            if (Enum.IsDefined(typeof(IECDataTypes), typeNumber))
            {
                return (Enum.ToObject(typeof(IECDataTypes), typeNumber).ToString().ToUpper() + App.EncodedStrings.DecodeString(20257) + typeNumber + App.EncodedStrings.DecodeString(20262));
            }
            return typeNumber.ToString();
        }

        /// <summary>
        /// Returns the first entry whose Name matches exactly, using ordinal, case-sensitive
        /// string.Equals, or null when none matches. Callers decide whether null becomes an
        /// exception.
        /// </summary>
        private IECType FindTypeByName(string name)
        {
            foreach (IECType type in this._types.Values)
            {
                if (type.Name.Equals(name))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares by casting each entry's enum value to int. It returns null for numbers that
        /// were never registered, including the fixed-length string range, which callers first map
        /// to 16.
        /// </summary>
        private IECType FindTypeByNumber(int typeNumber)
        {
            foreach (IECType type in this._types.Values)
            {
                if (((int) type.TypeNumber) == typeNumber)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers every supported type with its name, byte size, minimum and maximum. A size of
        /// 0 marks types with no fixed width, and FormatHex and FormatBinary widen it to 8. Array
        /// entries store the size of one element and ranges of 0.0. Calling this a second time on
        /// the same instance would throw, because Add rejects existing keys.
        /// </summary>
        private void InitializeTypes()
        {
            this.AddType(IECDataTypes.Undefined, App.EncodedStrings.DecodeString(20265), 0, 0.0, 0.0);
            this.AddType(IECDataTypes.Bool, App.EncodedStrings.DecodeString(20284), 1, 0.0, 1.0);
            this.AddType(IECDataTypes.SInt8, App.EncodedStrings.DecodeString(20293), 1, -128.0, 127.0);
            this.AddType(IECDataTypes.Int16, App.EncodedStrings.DecodeString(20304), 2, -32768.0, 32767.0);
            this.AddType(IECDataTypes.DInt32, App.EncodedStrings.DecodeString(20315), 4, -2147483648.0, 2147483647.0);
            this.AddType(IECDataTypes.LInt64, App.EncodedStrings.DecodeString(20328), 8, -9.2233720368547758E+18, 9.2233720368547758E+18);
            this.AddType(IECDataTypes.USInt8, App.EncodedStrings.DecodeString(20341), 1, 0.0, 255.0);
            this.AddType(IECDataTypes.UInt16, App.EncodedStrings.DecodeString(20354), 2, 0.0, 65535.0);
            this.AddType(IECDataTypes.UDInt32, App.EncodedStrings.DecodeString(20367), 4, 0.0, 4294967295.0);
            // A double cannot hold ulong.MaxValue exactly, so this bound and the other 64-bit
            // unsigned bounds are stored as the nearest double, 1.8446744073709552E+19, which
            // equals 2^64.
            this.AddType(IECDataTypes.ULInt64, App.EncodedStrings.DecodeString(20382), 8, 0.0, 1.8446744073709552E+19);
            this.AddType(IECDataTypes.Real4, App.EncodedStrings.DecodeString(20397), 4, -214748.3648, 214748.3647);
            this.AddType(IECDataTypes.LReal4, App.EncodedStrings.DecodeString(20408), 8, -9.223372036854776E+14, 9.223372036854776E+14);
            this.AddType(IECDataTypes.Time, App.EncodedStrings.DecodeString(20421), 1, 0.0, 255.0);
            this.AddType(IECDataTypes.Date, App.EncodedStrings.DecodeString(20430), 8, 0.0, 1.8446744073709552E+19);
            this.AddType(IECDataTypes.TimeOfDay, App.EncodedStrings.DecodeString(20439), 8, 0.0, 1.8446744073709552E+19);
            this.AddType(IECDataTypes.DateAndTime, App.EncodedStrings.DecodeString(20458), 8, 0.0, 1.8446744073709552E+19);
            this.AddType(IECDataTypes.String, App.EncodedStrings.DecodeString(20481), 20, 0.0, 0.0);
            this.AddType(IECDataTypes.Byte8, App.EncodedStrings.DecodeString(20494), 1, 0.0, 255.0);
            this.AddType(IECDataTypes.Word16, App.EncodedStrings.DecodeString(20505), 2, 0.0, 65535.0);
            this.AddType(IECDataTypes.DWord32, App.EncodedStrings.DecodeString(20518), 4, 0.0, 4294967295.0);
            this.AddType(IECDataTypes.LWord64, App.EncodedStrings.DecodeString(20533), 8, 0.0, 1.8446744073709552E+19);
            this.AddType(IECDataTypes.Binary, App.EncodedStrings.DecodeString(20548), 0, 0.0, 0.0);
            this.AddType(IECDataTypes.Int16Array, App.EncodedStrings.DecodeString(20561), 2, 0.0, 0.0);
            this.AddType(IECDataTypes.DInt32Array, App.EncodedStrings.DecodeString(20582), 4, 0.0, 0.0);
            this.AddType(IECDataTypes.UInt16Array, App.EncodedStrings.DecodeString(20605), 2, 0.0, 0.0);
            this.AddType(IECDataTypes.UDInt32Array, App.EncodedStrings.DecodeString(20628), 4, 0.0, 0.0);
            this.AddType(IECDataTypes.Real4Array, App.EncodedStrings.DecodeString(20653), 4, 0.0, 0.0);
            this.AddType(IECDataTypes.SInt8Array, App.EncodedStrings.DecodeString(20674), 1, 0.0, 0.0);
            this.AddType(IECDataTypes.USInt8Array, App.EncodedStrings.DecodeString(20695), 1, 0.0, 0.0);
            this.AddType(IECDataTypes.Erased, App.EncodedStrings.DecodeString(20718), 0, 0.0, 0.0);
            this.AddType(IECDataTypes.List, App.EncodedStrings.DecodeString(20731), 0, 0.0, 0.0);
            // 0x11c is 284 bytes. FormatHex and FormatBinary cannot use this size, because
            // CreateMask only handles up to 8 bytes.
            this.AddType(IECDataTypes.ProtectedList, App.EncodedStrings.DecodeString(20740), 0x11c, 0.0, 0.0);
            this.AddType(IECDataTypes.EndOfList, App.EncodedStrings.DecodeString(20767), 0, 0.0, 0.0);
            // 0x10 is 16 bytes, the length ConvertUuid requires when it turns bytes back into
            // text.
            this.AddType(IECDataTypes.Uuid, App.EncodedStrings.DecodeString(20786), 0x10, 0.0, 0.0);
        }

        /// <summary>
        /// Wraps the arguments in an IECType keyed by the enum value. A repeated key makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        private void AddType(IECDataTypes typeNumber, string name, int size, double min, double max)
        {
            this._types.Add(typeNumber, new IECType(typeNumber, name, size, min, max));
        }

        /// <summary>
        /// Looks for the first occurrence of a decoded separator string. Only that first occurrence
        /// is tested.
        /// </summary>
        private bool ContainsDecimalSeparator(string value)
        {
            if (value.Contains(App.EncodedStrings.DecodeString(20795)))
            {
                int index = value.IndexOf(App.EncodedStrings.DecodeString(20795));
                // Returns true only when the separator sits strictly inside the text. Text that
                // starts or ends with it, or consists of the separator alone, is not flagged here
                // and is left to the TryParse call that follows in TryParseValue.
                if ((index != 0) && (index != (value.Length - 1)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the first occurrence of the decoded marker is at index 0. A marker found
        /// later in the text returns false.
        /// </summary>
        private bool StartsWithMinus(string value)
        {
            if (value.Contains(App.EncodedStrings.DecodeString(20798)))
            {
                int index = value.IndexOf(App.EncodedStrings.DecodeString(20798));
                if (index == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns typeof(int) for every type number.
        /// </summary>
        private Type GetClrType(IECDataTypes typeNumber)
        {
            return typeof(int);
        }

        /// <summary>
        /// Finds the number by exact, case-sensitive name. An unknown name throws a plain
        /// Exception, whose message is built around the name, instead of returning a sentinel.
        /// </summary>
        public int GetTypeNumber(string name)
        {
            IECType type = this.FindTypeByName(name);
            if (type != null)
            {
                return (int) type.TypeNumber;
            }
            throw new Exception(App.EncodedStrings.DecodeString(20801) + name + App.EncodedStrings.DecodeString(20820));
        }

        /// <summary>
        /// Maps the listed codes 902, 903, 904, 906, 907, 908 and 910 to the code minus 900; for
        /// example, 907 gives 7. Every other number, including 905, 909 and 901, falls out of the
        /// switch and throws.
        /// </summary>
        public int GetLengthFromStringType(int typeNumber)
        {
            int num = typeNumber;
            switch (num)
            {
                case 903:
                    return 3;

                case 904:
                    return 4;

                case 907:
                    return 7;

                case 908:
                    return 8;

                case 910:
                    return 10;

                case 906:
                    return 6;

                case 902:
                    return 2;
            }
            throw new Exception(App.EncodedStrings.DecodeString(20843));
        }

        /// <summary>
        /// Builds a mask whose low size bytes are all ones. It writes 0xFF into the first size
        /// bytes of an eight-byte buffer and reads them back with BitConverter in host byte order.
        /// On a little-endian host, size 2 gives 0xFFFF and size 8 gives -1, which keeps all bits.
        /// A size above 8 runs the loop past the buffer and throws IndexOutOfRangeException.
        /// </summary>
        private long CreateMask(int size)
        {
            byte[] bytes = new byte[8];
            for (int i = 0; i < size; i++)
            {
                if (i < size)
                {
                    bytes[i] = 0xff;
                }
                else
                {
                    bytes[i] = 0;
                }
            }
            return BitConverter.ToInt64(bytes, 0);
        }

        /// <summary>
        /// The cast to long drops any fraction toward zero, so 3.9 is formatted as 3.
        /// </summary>
        public string FormatHex(double value, int typeNumber)
        {
            return this.FormatHex((long) value, typeNumber);
        }

        /// <summary>
        /// Renders the value as upper-case hex, two digits per byte of the type's size, after a
        /// decoded prefix. For a two-byte type and a value of -1, the mask keeps 0xFFFF and the
        /// result is the prefix followed by FFFF. An unknown type number throws from
        /// GetSizeInBytes.
        /// </summary>
        public string FormatHex(long value, int typeNumber)
        {
            int size = this.GetSizeInBytes(typeNumber);
            // Types registered with size 0 are shown at full 64-bit width.
            if (size == 0)
            {
                size = 8;
            }
            int digits = size * 2;
            long mask = this.CreateMask(size);
            // Masking cuts a negative value down to the type's width. Otherwise Convert.ToString
            // would print all sixteen two's-complement digits for a type that is only one or two
            // bytes wide.
            value &= mask;
            // PadLeft adds the leading zeros that Convert.ToString leaves out, so a one-byte value
            // 5 becomes 05.
            string str = Convert.ToString(value, 0x10).PadLeft(digits, '0');
            return (App.EncodedStrings.DecodeString(39270) + str.ToUpper());
        }

        public string FormatBinary(double value, int typeNumber)
        {
            return this.FormatBinary((long) value, typeNumber);
        }

        /// <summary>
        /// Renders the masked value in base 2, size times 8 digits long, split into groups of four
        /// with a decoded separator after each group, and ends it with 'b'. For a one-byte type and
        /// the value 5, the digits 00000101 become the groups 0000 and 0101.
        /// </summary>
        public string FormatBinary(long value, int typeNumber)
        {
            string str = string.Empty;
            int size = this.GetSizeInBytes(typeNumber);
            if (size == 0)
            {
                size = 8;
            }
            int digits = size * 8;
            long mask = this.CreateMask(size);
            value &= mask;
            string bits = Convert.ToString(value, 2).PadLeft(digits, '0');
            StringBuilder builder = new StringBuilder();
            // Takes four characters at a time from the front of the padded digit string until it
            // is empty. The final group is shorter only when the length is not a multiple of four.
            while (!string.IsNullOrEmpty(bits))
            {
                int length = 4;
                if (bits.Length < 4)
                {
                    length = bits.Length;
                }
                builder.Append(bits.Substring(0, length) + App.EncodedStrings.DecodeString(2149));
                bits = bits.Remove(0, length);
            }
            // Trim removes white space only from the two ends of the joined groups. The 'b' suffix
            // is appended after the trim.
            str = builder.ToString().Trim();
            return (str + 'b');
        }

        /// <summary>
        /// Fixed-length string numbers 801 to 899 return the name registered for type 16. Unknown
        /// numbers throw instead of returning null.
        /// </summary>
        public string GetTypeName(int typeNumber)
        {
            if ((typeNumber > 800) && (typeNumber < 900))
            {
                typeNumber = 0x10;
            }
            IECType type = this.FindTypeByNumber(typeNumber);
            if (type != null)
            {
                return type.Name;
            }
            throw new Exception(App.EncodedStrings.DecodeString(20894));
        }

        /// <summary>
        /// Fixed-length string numbers return the size stored for type 16, not their own length of
        /// number minus 800. Unknown numbers throw.
        /// </summary>
        public int GetSizeInBytes(int typeNumber)
        {
            if ((typeNumber > 800) && (typeNumber < 900))
            {
                typeNumber = 0x10;
            }
            IECType type = this.FindTypeByNumber(typeNumber);
            if (type != null)
            {
                return type.SizeInBytes;
            }
            throw new Exception(App.EncodedStrings.DecodeString(20894));
        }

        /// <summary>
        /// Unlike GetTypeName and GetSizeInBytes, an unknown number returns 0.0 here instead of
        /// throwing, so 0.0 cannot tell an unregistered type apart from a true minimum of zero.
        /// </summary>
        public double GetMinValue(int typeNumber)
        {
            if ((typeNumber > 800) && (typeNumber < 900))
            {
                typeNumber = 0x10;
            }
            IECType type = this.FindTypeByNumber(typeNumber);
            if (type == null)
            {
                return 0.0;
            }
            return type.Min;
        }

        /// <summary>
        /// Unknown numbers return 0.0 here as well. Types registered without a range, such as the
        /// array entries, also report 0.0.
        /// </summary>
        public double GetMaxValue(int typeNumber)
        {
            if ((typeNumber > 800) && (typeNumber < 900))
            {
                typeNumber = 0x10;
            }
            IECType type = this.FindTypeByNumber(typeNumber);
            if (type == null)
            {
                return 0.0;
            }
            return type.Max;
        }

        /// <summary>
        /// Looks the name up first, so an unknown name throws from GetTypeNumber before any size
        /// lookup happens.
        /// </summary>
        public int GetSizeInBytes(string name)
        {
            return this.GetSizeInBytes(this.GetTypeNumber(name));
        }

        /// <summary>
        /// Decodes a slice of a larger buffer. It copies the slice first, so any byte-order
        /// reversal applies to the copy and the caller's buffer is left unchanged.
        /// </summary>
        public bool TryDecodeValue(byte[] data, int offset, int length, int typeNumber, ref string value)
        {
            // Returns false when the slice runs past the end of the buffer. A negative offset or
            // length is not caught here, so Array.Copy or the array allocation throws instead.
            if (data.Length < (offset + length))
            {
                return false;
            }
            byte[] destinationArray = new byte[length];
            Array.Copy(data, offset, destinationArray, 0, length);
            return this.TryDecodeValue(destinationArray, typeNumber, ref value);
        }

        /// <summary>
        /// Returns false for an empty array and leaves value unchanged. Any other input first
        /// reaches the byte-order step below, and value is then cleared before the switch.
        /// </summary>
        public bool TryDecodeValue(byte[] data, int typeNumber, ref string value)
        {
            if (data.Length < 1)
            {
                return false;
            }
            // The array passed in is reversed in place whenever the requested byte order differs
            // from the host's, so the caller sees its own buffer change. After this step the bytes
            // are in host order for BitConverter. Fixed-length strings (801..899) are not
            // reversed, as TryEncodeValue does not reverse them.
            bool fixedString = (typeNumber > 800) && (typeNumber < 900);
            if (this.m_littleEndian)
            {
                if (!BitConverter.IsLittleEndian && !fixedString)
                {
                    Array.Reverse(data);
                }
            }
            else if (BitConverter.IsLittleEndian && !fixedString)
            {
                Array.Reverse(data);
            }
            // Cleared before the switch, so an unsupported type number returns false with value
            // set to an empty string, not to the caller's old value.
            value = string.Empty;
            if ((typeNumber > 800) && (typeNumber < 900))
            {
                typeNumber = 0x10;
            }
            int num = typeNumber;
            switch (num)
            {
                // Types 1, 6, 12 and 17 read only the first byte as an unsigned number from 0 to
                // 255. Any extra bytes are ignored.
                case 1:
                    value = Convert.ToByte(data[0]).ToString();
                    return true;

                // The cast reads the byte as two's complement, so 0xFF gives -1.
                case 2:
                    value = ((sbyte) data[0]).ToString();
                    return true;

                case 3:
                    // The wider reads take the first 2, 4 or 8 bytes from index 0. An array
                    // shorter than that makes BitConverter throw ArgumentException instead of
                    // returning false. When the array was reversed for byte order, passing more
                    // bytes than the type needs moves which bytes end up at the front.
                    value = BitConverter.ToInt16(data, 0).ToString();
                    return true;

                case 4:
                    value = BitConverter.ToInt32(data, 0).ToString();
                    return true;

                case 5:
                    value = BitConverter.ToInt64(data, 0).ToString();
                    return true;

                case 6:
                    value = Convert.ToByte(data[0]).ToString();
                    return true;

                case 7:
                    value = BitConverter.ToUInt16(data, 0).ToString();
                    return true;

                case 8:
                    value = BitConverter.ToUInt32(data, 0).ToString();
                    return true;

                case 9:
                    value = BitConverter.ToUInt64(data, 0).ToString();
                    return true;

                // Type 10 is read back as a 32-bit float from its four bytes, as TryEncodeValue
                // writes it.
                case 10:
                    value = BitConverter.ToSingle(data, 0).ToString();
                    return true;

                // Type 11 is read back as a signed 64-bit integer from eight bytes, the same way
                // TryEncodeValue writes it from long.Parse.
                case 11:
                    value = BitConverter.ToInt64(data, 0).ToString();
                    return true;

                case 12:
                    value = Convert.ToByte(data[0]).ToString();
                    return true;

                case 13:
                    value = BitConverter.ToUInt64(data, 0).ToString();
                    return true;

                case 14:
                    value = BitConverter.ToUInt64(data, 0).ToString();
                    return true;

                case 15:
                    value = BitConverter.ToUInt64(data, 0).ToString();
                    return true;

                // Counts the non-zero bytes anywhere in the array and decodes that many bytes from
                // the start as UTF-8. The buffer 41 42 00 00 gives a count of 2 and decodes the
                // first two bytes. A zero byte between non-zero bytes makes the count smaller than
                // the position of the last non-zero byte, so the text is cut short by that many
                // bytes.
                case 0x10:
                {
                    int count = 0;
                    foreach (byte b in data)
                    {
                        if (b != 0)
                        {
                            count++;
                        }
                    }
                    value = Encoding.UTF8.GetString(data, 0, count);
                    return true;
                }
                case 0x11:
                    value = Convert.ToByte(data[0]).ToString();
                    return true;

                case 0x12:
                    value = BitConverter.ToUInt16(data, 0).ToString();
                    return true;

                case 0x13:
                    value = BitConverter.ToUInt32(data, 0).ToString();
                    return true;

                case 20:
                    value = BitConverter.ToUInt64(data, 0).ToString();
                    return true;

                // Type 0x3fb is 1019, a UUID. ConvertUuid returns false unless exactly 16 bytes
                // are present. Those bytes have already passed through the byte-order step, like
                // the numeric types.
                case 0x3fb:
                    return this.ConvertUuid(data, ref value);
            }
            return false;
        }

        /// <summary>
        /// Shows a negative signed value as its unsigned bit pattern of the same width. For
        /// example, "-1" with type 7 is encoded as the two-byte signed type 3, which gives FF FF,
        /// and decodes as 65535. Non-negative values and type numbers outside 6, 7, 8, 9 and 19
        /// return the input unchanged.
        /// </summary>
        public string ToUnsignedString(string value, int typeNumber)
        {
            byte[] bytes = null;
            string result = value;
            try
            {
                if (Convert.ToDouble(value) < 0.0)
                {
                    int num = typeNumber;
                    if (num != 8)
                    {
                        switch (num)
                        {
                            // Each unsigned type is paired with the signed type of the same width:
                            // 6 with 2, 7 with 3, 8 and 19 with 4, and 9 with 5. Encoding and
                            // decoding with the same byte-order flag cancel each other's reversal.
                            case 6:
                            {
                                // If the signed parse fails, for example "-200" for one byte or
                                // "-1.5" for any width, bytes stays null. TryDecodeValue then
                                // throws on the null array, the catch swallows the error, and the
                                // input text is returned unchanged.
                                this.TryEncodeValue(value, 2, ref bytes);
                                this.TryDecodeValue(bytes, 6, ref result);
                                break;
                            }
                            case 7:
                            {
                                this.TryEncodeValue(value, 3, ref bytes);
                                this.TryDecodeValue(bytes, 7, ref result);
                                break;
                            }
                            case 9:
                            {
                                this.TryEncodeValue(value, 5, ref bytes);
                                this.TryDecodeValue(bytes, 9, ref result);
                                break;
                            }
                            default:
                                if (num == 0x13)
                                {
                                    this.TryEncodeValue(value, 4, ref bytes);
                                    this.TryDecodeValue(bytes, 0x13, ref result);
                                }
                                break;
                        }
                    }
                    else
                    {
                        this.TryEncodeValue(value, 4, ref bytes);
                        this.TryDecodeValue(bytes, 8, ref result);
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Parses text for the given type into a new byte array assigned to bytes and returns true.
        /// A failed parse or an unsupported type returns false and leaves bytes as the caller
        /// passed it. All parsing uses TryParse without a format provider, so the current culture
        /// applies.
        /// </summary>
        public bool TryEncodeValue(string value, int typeNumber, ref byte[] bytes)
        {
            // Numbers 801 to 899 are fixed-length strings that take number minus 800 bytes. They
            // return before the byte-order step, which matches TryDecodeValue leaving this range
            // unreversed.
            if (typeNumber > 800)
            {
                if (typeNumber < 900)
                {
                    // UTF-8 bytes beyond the fixed length are dropped, which can split a
                    // multi-byte character, and shorter text is padded with zero bytes. For 805
                    // and "AB", the result is 41 42 00 00 00.
                    byte[] encoded = Encoding.UTF8.GetBytes(value);
                    bytes = new byte[typeNumber - 800];
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        if (encoded.Length > i)
                        {
                            bytes[i] = encoded[i];
                        }
                    }
                    return true;
                }
            }
            int num = typeNumber;
            switch (num)
            {
                // Types 1, 6, 12 and 17 all store a single unsigned byte. A value outside 0 to
                // 255, or text with a sign or a fraction, fails to parse.
                case 1:
                {
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        bytes = new byte[1];
                        bytes[0] = parsed;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 2:
                {
                    sbyte parsed = 0;
                    if (sbyte.TryParse(value, out parsed))
                    {
                        bytes = new byte[1];
                        bytes[0] = (byte) parsed;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 3:
                {
                    short parsed = 0;
                    if (short.TryParse(value, out parsed))
                    {
                        bytes = new byte[2];
                        // The shift loop lays out the parsed number least significant byte first,
                        // whatever the host's order. For the value 258, this gives 02 01. Every
                        // integer case below uses the same loop, and any reversal happens only in
                        // the step at the end.
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 4:
                {
                    int parsed = 0;
                    if (int.TryParse(value, out parsed))
                    {
                        bytes = new byte[4];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 5:
                {
                    long parsed = 0L;
                    if (long.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 6:
                {
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        bytes = new byte[1];
                        bytes[0] = parsed;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 7:
                {
                    ushort parsed = 0;
                    if (ushort.TryParse(value, out parsed))
                    {
                        bytes = new byte[2];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 8:
                {
                    uint parsed = 0;
                    if (uint.TryParse(value, out parsed))
                    {
                        bytes = new byte[4];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 9:
                {
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                // Type 10 is written as the four bytes of a 32-bit float.
                case 10:
                {
                    float real = 0f;
                    // Float parsing follows the current culture's decimal separator. The value is
                    // stored at single precision, so digits beyond that precision are lost.
                    if (float.TryParse(value, out real))
                    {
                        // Takes the bit pattern of the float, in host byte order, as an int, so
                        // that the shift loop can write those bits least significant byte first,
                        // like an integer.
                        int parsed = BitConverter.ToInt32(BitConverter.GetBytes(real), 0);
                        bytes = new byte[4];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 11:
                {
                    long parsed = 0L;
                    if (long.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 12:
                {
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        bytes = new byte[1];
                        bytes[0] = parsed;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 13:
                {
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 14:
                {
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 15:
                {
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                // Type 16 takes the full UTF-8 bytes with no length limit. Unlike the fixed-length
                // range, these bytes go through the byte-order step below, and TryDecodeValue
                // reverses them back for type 16.
                case 0x10:
                    bytes = Encoding.UTF8.GetBytes(value);
                    break;

                case 0x11:
                {
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        bytes = new byte[1];
                        bytes[0] = parsed;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 0x12:
                {
                    ushort parsed = 0;
                    if (ushort.TryParse(value, out parsed))
                    {
                        bytes = new byte[2];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 0x13:
                {
                    uint parsed = 0;
                    if (uint.TryParse(value, out parsed))
                    {
                        bytes = new byte[4];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                case 20:
                {
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        bytes = new byte[8];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            if (i == 0)
                            {
                                bytes[i] = (byte) parsed;
                            }
                            else
                            {
                                bytes[i] = (byte) (parsed >> (8 * i));
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                }
                // ConvertUuid can return false after it has already replaced bytes with a new
                // array, or throw a wrapped exception for text that is not hex.
                case 0x3fb:
                    if (!this.ConvertUuid(value, ref bytes))
                    {
                        return false;
                    }
                    break;

                // Type 0, any number from 21 to 800, 900 and above other than 1019, and negative
                // numbers all fail here without touching bytes.
                default:
                    return false;
            }
            // Reverses the finished array when the requested order differs from the host's. On a
            // little-endian host with LittleEndian set to true, the least-significant-first layout
            // from the cases above is returned as it is.
            if (this.m_littleEndian)
            {
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(bytes);
                }
            }
            else if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return true;
        }

        /// <summary>
        /// Checks user text for a type and stores the parsed value in result, boxed as the matching
        /// CLR type. For example, type 7 with "65535" gives a boxed ushort. Failures return false,
        /// and errorMessage is set only when the separator or minus check rejects the text. A range
        /// failure such as "70000" for type 7 returns false with an empty message and leaves result
        /// unchanged.
        /// </summary>
        public bool TryParseValue(int typeNumber, string value, ref object result, out string errorMessage)
        {
            errorMessage = string.Empty;
            int num = typeNumber;
            switch (num)
            {
                // Type 0 cannot be parsed at all, so it throws instead of returning false.
                case 0:
                    throw new Exception(App.EncodedStrings.DecodeString(21353));

                // Unsigned types reject a separator inside the text and a leading minus with
                // specific messages before parsing. The signed cases below check only the
                // separator.
                case 1:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    // The TryParse failure path gives no message, so callers cannot tell "abc"
                    // apart from an out-of-range number here.
                    return false;
                }
                case 2:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    sbyte parsed = 0;
                    if (sbyte.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 3:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    short parsed = 0;
                    if (short.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 4:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    int parsed = 0;
                    if (int.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 5:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    long parsed = 0L;
                    if (long.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 6:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 7:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    ushort parsed = 0;
                    if (ushort.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 8:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    uint parsed = 0;
                    if (uint.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 9:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                // Type 10 skips the separator check so decimals are accepted, and float.TryParse
                // alone decides what is valid.
                case 10:
                {
                    float parsed = 0f;
                    if (float.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 11:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    long parsed = 0L;
                    if (long.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                // Types 12 to 15 always throw, each with its own decoded message, instead of
                // returning false.
                case 12:
                    throw new Exception(App.EncodedStrings.DecodeString(21201));

                case 13:
                    throw new Exception(App.EncodedStrings.DecodeString(21045));

                case 14:
                    throw new Exception(App.EncodedStrings.DecodeString(21270));

                case 15:
                    throw new Exception(App.EncodedStrings.DecodeString(21114));

                // Type 16 accepts any text, including null, and leaves result unchanged, so
                // callers must use the original string themselves.
                case 0x10:
                    return true;

                // Type 17 applies both the separator and the minus checks. Types 18, 19 and 20
                // below apply only the separator check and rely on the unsigned TryParse to reject
                // negatives.
                case 0x11:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    if (this.StartsWithMinus(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    byte parsed = 0;
                    if (byte.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 0x12:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    ushort parsed = 0;
                    if (ushort.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 0x13:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    uint parsed = 0;
                    if (uint.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
                case 20:
                {
                    if (this.ContainsDecimalSeparator(value))
                    {
                        errorMessage = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    ulong parsed = 0UL;
                    if (ulong.TryParse(value, out parsed))
                    {
                        result = parsed;
                        return true;
                    }
                    return false;
                }
            }
            // Reached for every number without a case, including the fixed-length string range 801
            // to 899, which this method does not map to 16.
            throw new Exception(App.EncodedStrings.DecodeString(21428));
        }

        /// <summary>
        /// 0x5dc is 1500, so the duration types are 12 to 15 and 950 to 1500, both ranges
        /// inclusive.
        /// </summary>
        public bool IsDurationType(int typeNumber)
        {
            return (((typeNumber >= 12) && (typeNumber <= 15)) || ((typeNumber >= 950) && (typeNumber <= 0x5dc)));
        }

        /// <summary>
        /// True for type 16 and for the fixed-length range 801 to 899. The boundary values 800 and
        /// 900 are excluded.
        /// </summary>
        public bool IsStringType(int typeNumber)
        {
            return ((typeNumber == 0x10) || ((typeNumber > 800) && (typeNumber < 900)));
        }

        /// <summary>
        /// 0x7b2 is 1970, so seconds are counted from 1970-01-01 00:00:00 as an unspecified-kind
        /// DateTime, with no time-zone conversion. For example, 86400 gives 1970-01-02 00:00:00 in
        /// the decoded format. Values beyond the DateTime range make AddSeconds throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string UnixTimeToString(double seconds)
        {
            DateTime time = new DateTime(0x7b2, 1, 1, 0, 0, 0).AddSeconds(seconds);
            return time.ToString(App.EncodedStrings.DecodeString(31225));
        }

        /// <summary>
        /// Parses the text with Convert.ToDateTime in the current culture and returns the seconds
        /// since 1970-01-01, fractions included. The DateTime kind is ignored in the subtraction,
        /// so "1970-01-02" gives 86400 whatever the time zone. Text that cannot be parsed throws
        /// FormatException.
        /// </summary>
        public double DateStringToUnixTime(string value)
        {
            DateTime time = Convert.ToDateTime(value);
            return (time - new DateTime(0x7b2, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        private bool ConvertUuid(string uuid, ref byte[] bytesValue)
        {
            try
            {
                // Removes every occurrence of the decoded marker, leaving only the digit pairs.
                string str = uuid.Replace(App.EncodedStrings.DecodeString(20798), "");
                // Allocates one byte per two characters, and integer division drops an odd
                // trailing character. bytes is replaced at this point, even if the method then
                // returns false.
                bytesValue = new byte[str.Length / 2];
                // Rejects an odd byte count only. The length is not checked here, so 32 hex digits
                // give 16 bytes and shorter even counts are accepted too.
                if ((bytesValue.Length % 2) != 0)
                {
                    return false;
                }
                for (int i = 0; i < bytesValue.Length; i++)
                {
                    // Each pair is parsed as hex. A non-hex pair throws FormatException, and the
                    // catch wraps it in a plain Exception whose message has a decoded prefix
                    // before the original message.
                    bytesValue[i] = byte.Parse(str.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                return true;
            }
            catch (Exception exception)
            {
                throw new Exception(App.EncodedStrings.DecodeString(21483) + exception.Message);
            }
        }

        /// <summary>
        /// Requires exactly 16 bytes and returns false otherwise, leaving uuid unchanged. It builds
        /// the text by appending each byte formatted with a decoded format string, then inserts the
        /// marker four times.
        /// </summary>
        private bool ConvertUuid(byte[] bytes, ref string uuid)
        {
            try
            {
                if (bytes.Length != 0x10)
                {
                    return false;
                }
                uuid = string.Empty;
                for (int i = 0; i < bytes.Length; i++)
                {
                    uuid = uuid + bytes[i].ToString(App.EncodedStrings.DecodeString(21532));
                }
                // Each insert position counts the markers already inserted before it. With a
                // one-character marker, this gives groups of 8, 4, 4 and 4 characters, with the
                // rest last.
                uuid = uuid.Insert(8, App.EncodedStrings.DecodeString(20798));
                uuid = uuid.Insert(13, App.EncodedStrings.DecodeString(20798));
                uuid = uuid.Insert(0x12, App.EncodedStrings.DecodeString(20798));
                uuid = uuid.Insert(0x17, App.EncodedStrings.DecodeString(20798));
                return true;
            }
            catch (Exception exception)
            {
                throw new Exception(App.EncodedStrings.DecodeString(21483) + exception.Message);
            }
        }

        /// <summary>
        /// Read by TryEncodeValue and TryDecodeValue on every call. Changing it between encoding a
        /// value and decoding the same bytes reverses the multi-byte values.
        /// </summary>
        public bool LittleEndian
        {
            get
            {
                return this.m_littleEndian;
            }
            set
            {
                this.m_littleEndian = value;
            }
        }

        /// <summary>
        /// One registered type: its enum value, its display name, its size in bytes (0 when there
        /// is no fixed width) and its numeric range as doubles. All properties can be set, but the
        /// converter only assigns them in this constructor.
        /// </summary>
        [Serializable]
        internal class IECType
        {
            public IECType(IECDataTypes type, string name, int size, double min, double max)
            {
                this.TypeNumber = type;
                this.Name = name;
                this.SizeInBytes = size;
                this.Min = min;
                this.Max = max;
            }

            public string Name { get; set; }

            public IECDataTypes TypeNumber { get; set; }

            public int SizeInBytes { get; set; }

            public double Min { get; set; }

            public double Max { get; set; }
        }
    }
}
