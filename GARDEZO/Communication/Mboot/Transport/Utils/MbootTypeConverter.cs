/*
 * Keeps a table of type descriptors (name, byte size, numeric range) keyed by IECDataTypes, and
 * converts values between text and raw byte arrays for a numeric type code. Both constructors fill
 * the table through InitializeTypes, and the name, number and size lookups scan that table. Codes
 * 801 to 899 and 253 are fixed-length strings that fold into code 0x10 for lookups and decoding.
 * EncodeStringToBytes and DecodeBytesToString compare the _littleEndian flag with the host's byte
 * order to decide whether to reverse an array. The LittleEndian property can change that flag
 * between calls. TryParseValue only checks text and boxes the parsed value.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GARDEZO.Communication.Mboot.Transport.Utils
{
    [Serializable]
    public class MbootTypeConverter
    {
        /// <summary>
        /// Descriptor for one registered type: its code, a display name, its size in bytes and a
        /// Min..Max range stored as double. Array entries carry the size of one element of the
        /// matching scalar type and a 0..0 range.
        /// </summary>
        [Serializable]
        internal class IECType
        {
            /// <summary>
            /// Stores the arguments unchanged, with no check that min &lt;= max or that the size is
            /// positive, so the 0..0 ranges and size-0 entries registered below are allowed.
            /// </summary>
            public IECType(IECDataTypes typeNumber, string name, int sizeInBytes, double min, double max)
            {
                this.TypeNumber = typeNumber;
                this.Name = name;
                this.SizeInBytes = sizeInBytes;
                this.Min = min;
                this.Max = max;
            }

            #region Properties

            public string Name { get; set; }

            public IECDataTypes TypeNumber { get; set; }

            public int SizeInBytes { get; set; }

            public double Min { get; set; }

            public double Max { get; set; }

            #endregion
        }

        private const string DecimalsNotAllowedMessage = "Decimals are not allowed.";

        private const string NegativeNotAllowedMessage = "Negative value is not allowed.";

        /// <summary>
        /// Filled once per instance by InitializeTypes. AddType uses Dictionary.Add, so each
        /// IECDataTypes key may be registered only once. A second InitializeTypes call on the same
        /// instance would throw ArgumentException at the first duplicate.
        /// </summary>
        private readonly Dictionary<IECDataTypes, IECType> _types = new Dictionary<IECDataTypes, IECType>();
        /// <summary>
        /// Wanted byte order of the raw arrays. It stays true unless set through the constructor or
        /// LittleEndian. Both conversions compare it with BitConverter.IsLittleEndian to decide
        /// whether to reverse.
        /// </summary>
        private bool _littleEndian = true;

        /// <summary>
        /// Sets the byte order before the table is filled. The order does not affect the table
        /// itself, only later conversions.
        /// </summary>
        public MbootTypeConverter(bool littleEndian)
        {
            this._littleEndian = littleEndian;
            this.InitializeTypes();
        }

        /// <summary>
        /// Leaves _littleEndian at its initializer value true, so this converter treats arrays as
        /// little-endian until LittleEndian is changed.
        /// </summary>
        public MbootTypeConverter()
        {
            this.InitializeTypes();
        }

        /// <summary>
        /// When the number names an IECDataTypes member, returns the upper-cased member name joined
        /// with two looked-up text pieces around the number. Otherwise it returns only the number's
        /// digits, so an unregistered code still gets a printable description.
        /// </summary>
        public string DescribeDataType(int typeNumber)
        {
            if (Enum.IsDefined(typeof(IECDataTypes), typeNumber))
            {
                return Enum.ToObject(typeof(IECDataTypes), typeNumber).ToString().ToUpper() + App.EncodedStrings.DecodeString(20257) + typeNumber.ToString() + App.EncodedStrings.DecodeString(20262);
            }
            else
            {
                return typeNumber.ToString();
            }
        }

        /// <summary>
        /// Uses string.Equals, which is case-sensitive and culture-independent. The first match in
        /// dictionary enumeration order wins. It returns null when no entry has that name, which
        /// GetTypeNumber turns into an exception.
        /// </summary>
        private IECType FindTypeByName(string typename)
        {
            foreach (var type in this._types.Values)
            {
                if (type.Name.Equals(typename))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each entry's enum value cast to int with the given number, so it finds the same
        /// entry a key lookup would while taking a plain int. It returns null for numbers without
        /// an entry, such as 801 before GetTypeName or GetSizeInBytes fold it to 0x10.
        /// </summary>
        private IECType FindTypeByNumber(int typeNumber)
        {
            foreach (var type in this._types.Values)
            {
                if ((int)type.TypeNumber == typeNumber)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// Registers one descriptor per IECDataTypes code; these name and size pairs are what
        /// GetTypeName, GetTypeNumber and GetSizeInBytes return. Min and Max are doubles, so the
        /// largest 64-bit bounds are rounded: (double)UInt64.MaxValue is 2^64, one above the true
        /// maximum, and (double)Int64.MaxValue is 2^63.
        /// </summary>
        private void InitializeTypes()
        {
            this.AddType(IECDataTypes.Undefined, App.EncodedStrings.DecodeString(20265), 0, 0.0d, 0.0d);
            this.AddType(IECDataTypes.Bool, App.EncodedStrings.DecodeString(20284), 1, 0.0d, 1.0d);
            this.AddType(IECDataTypes.SInt8, App.EncodedStrings.DecodeString(20293), 1, -128.0d, 127.0d);
            this.AddType(IECDataTypes.Int16, App.EncodedStrings.DecodeString(20304), sizeof(Int16), (double)Int16.MinValue, (double)Int16.MaxValue);
            this.AddType(IECDataTypes.DInt32, App.EncodedStrings.DecodeString(20315), sizeof(Int32), (double)Int32.MinValue, (double)Int32.MaxValue);
            this.AddType(IECDataTypes.LInt64, App.EncodedStrings.DecodeString(20328), sizeof(Int64), (double)Int64.MinValue, (double)Int64.MaxValue);
            this.AddType(IECDataTypes.USInt8, App.EncodedStrings.DecodeString(20341), 1, 0.0d, 255.0d);
            this.AddType(IECDataTypes.UInt16, App.EncodedStrings.DecodeString(20354), sizeof(UInt16), 0.0d, (double)UInt16.MaxValue);
            this.AddType(IECDataTypes.UDInt32, App.EncodedStrings.DecodeString(20367), sizeof(UInt32), 0.0d, (double)UInt32.MaxValue);
            this.AddType(IECDataTypes.ULInt64, App.EncodedStrings.DecodeString(20382), sizeof(UInt64), 0.0d, (double)UInt64.MaxValue);
            this.AddType(IECDataTypes.Real4, App.EncodedStrings.DecodeString(20397), 4, -214748.3648d, 214748.3647d);
            this.AddType(IECDataTypes.LReal4, App.EncodedStrings.DecodeString(20408), 8, -922337203685477.6d, 922337203685477.6d);
            this.AddType(IECDataTypes.Time, App.EncodedStrings.DecodeString(20421), sizeof(byte), 0.0d, (double)Byte.MaxValue);
            // UInt64.MinValue converts implicitly to 0.0 for the Min argument, the same value the
            // other unsigned entries pass as 0.0d.
            this.AddType(IECDataTypes.Date, App.EncodedStrings.DecodeString(20430), sizeof(UInt64), UInt64.MinValue, (double)UInt64.MaxValue);
            this.AddType(IECDataTypes.TimeOfDay, App.EncodedStrings.DecodeString(20439), sizeof(UInt64), UInt64.MinValue, (double)UInt64.MaxValue);
            this.AddType(IECDataTypes.DateAndTime, App.EncodedStrings.DecodeString(20458), sizeof(UInt64), UInt64.MinValue, (double)UInt64.MaxValue);
            // The single string entry. Every fixed-string code is answered from this entry,
            // whatever length the code itself implies.
            this.AddType(IECDataTypes.String, App.EncodedStrings.DecodeString(20481), 20, 0.0d, 0.0d);
            this.AddType(IECDataTypes.Byte8, App.EncodedStrings.DecodeString(20494), sizeof(byte), 0.0d, (double)Byte.MaxValue);
            this.AddType(IECDataTypes.Word16, App.EncodedStrings.DecodeString(20505), sizeof(UInt16), 0.0d, 65535.0d);
            this.AddType(IECDataTypes.DWord32, App.EncodedStrings.DecodeString(20518), sizeof(UInt32), 0.0d, (double)UInt32.MaxValue);
            this.AddType(IECDataTypes.LWord64, App.EncodedStrings.DecodeString(20533), sizeof(UInt64), 0.0d, (double)UInt64.MaxValue);

            // From here on, each range is 0..0. The array entries carry the byte size of one
            // element, as the sizeof arguments show.
            this.AddType(IECDataTypes.Binary, App.EncodedStrings.DecodeString(20548), 0, 0.0d, 0.0d);
            this.AddType(IECDataTypes.Int16Array, App.EncodedStrings.DecodeString(20561), sizeof(Int16), 0.0d, 0.0d);
            this.AddType(IECDataTypes.DInt32Array, App.EncodedStrings.DecodeString(20582), sizeof(Int32), 0.0d, 0.0d);
            this.AddType(IECDataTypes.UInt16Array, App.EncodedStrings.DecodeString(20605), sizeof(UInt16), 0.0d, 0.0d);
            this.AddType(IECDataTypes.UDInt32Array, App.EncodedStrings.DecodeString(20628), sizeof(UInt32), 0.0d, 0.0d);
            this.AddType(IECDataTypes.Real4Array, App.EncodedStrings.DecodeString(20653), 4, 0.0d, 0.0d);
            this.AddType(IECDataTypes.SInt8Array, App.EncodedStrings.DecodeString(20674), 1, 0.0d, 0.0d);
            this.AddType(IECDataTypes.USInt8Array, App.EncodedStrings.DecodeString(20695), 1, 0.0d, 0.0d);
            this.AddType(IECDataTypes.Erased, App.EncodedStrings.DecodeString(20718), 0, 0.0d, 0.0d);
            this.AddType(IECDataTypes.List, App.EncodedStrings.DecodeString(20731), 0, 0.0d, 0.0d);
            this.AddType(IECDataTypes.ProtectedList, App.EncodedStrings.DecodeString(20740), 284, 0.0d, 0.0d);
            this.AddType(IECDataTypes.EndOfList, App.EncodedStrings.DecodeString(20767), 0, 0.0d, 0.0d);
            this.AddType(IECDataTypes.Uuid, App.EncodedStrings.DecodeString(20786), 16, 0.0d, 0.0d);
        }

        /// <summary>
        /// Uses the same code as dictionary key and as TypeNumber, which is what keeps
        /// FindTypeByNumber's cast comparison in step with the keys.
        /// </summary>
        private void AddType(IECDataTypes typenumber, string name, int size, double min, double max)
        {
            this._types.Add(typenumber, new IECType(typenumber, name, size, min, max));
        }

        /// <summary>
        /// Looks only at the first occurrence of the separator decoded from entry 20795. It reports
        /// decimals only when that separator sits strictly inside the string. A separator as first
        /// or last character counts as none, and the later TryParse decides; for a five-character
        /// input the separator must be at index 1, 2 or 3 to be caught here.
        /// </summary>
        private bool HasDecimals(string stringvalue)
        {
            if (stringvalue.Contains(App.EncodedStrings.DecodeString(20795)))
            {
                var indexOfdecimal = stringvalue.IndexOf(App.EncodedStrings.DecodeString(20795));
                if (indexOfdecimal != 0 && indexOfdecimal != stringvalue.Length - 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the marker decoded from entry 20798 starts the string. A marker
        /// elsewhere, or one preceded by whitespace, gives false, and the numeric TryParse then
        /// decides. TryParseUuid strips this same marker and TryFormatUuid inserts it.
        /// </summary>
        private bool IsNegative(string stringvalue)
        {
            if (stringvalue.Contains(App.EncodedStrings.DecodeString(20798)))
            {
                if (stringvalue.IndexOf(App.EncodedStrings.DecodeString(20798)) == 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Inverse of GetTypeName: finds the entry by exact name and returns its code as an int.
        /// </summary>
        public int GetTypeNumber(string typename)
        {
            IECType t = this.FindTypeByName(typename);
            if (t != null)
            {
                return (int)(t.TypeNumber);
            }
            else
            {
                // The message is built from two looked-up fragments around the requested name. No
                // default code is ever returned for an unknown name.
                throw new Exception(App.EncodedStrings.DecodeString(20801) + typename + App.EncodedStrings.DecodeString(20820));
            }
        }

        /// <summary>
        /// Maps each of the seven array codes to the code of its element type, e.g. Int16Array to
        /// Int16. Any other number, scalar codes included, throws, so callers may pass only array
        /// codes.
        /// </summary>
        public int NormalizeTypeNumber(int typenumber)
        {
            switch ((int)typenumber)
            {
                case (int)IECDataTypes.Real4Array:
                    return (int)IECDataTypes.Real4;
                case (int)IECDataTypes.DInt32Array:
                    return (int)IECDataTypes.DInt32;
                case (int)IECDataTypes.Int16Array:
                    return (int)IECDataTypes.Int16;
                case (int)IECDataTypes.SInt8Array:
                    return (int)IECDataTypes.SInt8;
                case (int)IECDataTypes.USInt8Array:
                    return (int)IECDataTypes.USInt8;
                case (int)IECDataTypes.UDInt32Array:
                    return (int)IECDataTypes.UDInt32;
                case (int)IECDataTypes.UInt16Array:
                    return (int)IECDataTypes.UInt16;
                default:
                    throw new Exception(App.EncodedStrings.DecodeString(20843));
            }
        }
        /// <summary>
        /// Folds codes 801..899 and 253 into 0x10 first, so fixed-length strings report the
        /// registered string name. For example, 805 and 253 both return the name of entry 0x10,
        /// while 800 and 900 are looked up as themselves and throw unless registered.
        /// </summary>
        public string GetTypeName(int typenumber)
        {
            if ((typenumber > 800 && typenumber <= 899) || typenumber == 253)
            {
                typenumber = 0x10;  //String
            }

            IECType t = this.FindTypeByNumber(typenumber);
            if (t != null)
            {
                return t.Name;
            }
            else
            {
                throw new Exception(App.EncodedStrings.DecodeString(20894));
            }
        }
        /// <summary>
        /// Same folding as GetTypeName, so 810 reports the size registered for entry 0x10 rather
        /// than 10. Any other unknown code throws instead of returning 0.
        /// </summary>
        public int GetSizeInBytes(int typenumber)
        {
            if ((typenumber > 800 && typenumber <= 899) || typenumber == 253)
            {
                typenumber = 0x10;  //String
            }

            IECType t = this.FindTypeByNumber(typenumber);
            if (t != null)
            {
                return t.SizeInBytes;
            }
            else
            {
                throw new Exception(App.EncodedStrings.DecodeString(20894));
            }
        }

        #region Methods
        /// <summary>
        /// The byte-order fix reverses the caller's array in place. After the call, value holds the
        /// reversed order whenever the target order differs from the host's, except for the
        /// fixed-length strings (801..899, 253), which are never reversed. Returns false, with
        /// stringvalue set to empty, for undefined or unsupported type numbers.
        /// </summary>
        public bool DecodeBytesToString(byte[] value, int typenumber, ref string stringvalue)
        {
            // An empty array fails before anything else, leaving stringvalue untouched. A null
            // array throws NullReferenceException at this check.
            if (value.Length < 1)
            {
                return false;
            }

            // Computed from the original code, before the folding further down, so fixed strings
            // are kept out of the reversal as plain byte sequences.
            bool fixedString = (typenumber > 800 && typenumber <= 899) || typenumber == 253;
            // On a little-endian host with _littleEndian false, Int16 bytes {0x12, 0x34} become
            // {0x34, 0x12}, which BitConverter reads as 0x1234 = 4660. Array.Reverse turns the
            // whole array around, so it should be exactly the type's size. An 8-byte array given
            // for a 4-byte type would bring its last four original bytes to the front.
            if (_littleEndian)
            {
                if (!BitConverter.IsLittleEndian && !fixedString)
                {
                    Array.Reverse(value);
                }
            }
            else
            {
                if (BitConverter.IsLittleEndian && !fixedString)
                {
                    Array.Reverse(value);
                }
            }

            stringvalue = string.Empty;

            // From here the fixed-string codes share case 0x10 with plain strings; only the
            // reversal above treated them differently.
            if ((typenumber > 800 && typenumber <= 899) || typenumber == 253)
            {
                typenumber = 0x10;  //String
            }

            // BitConverter reads at offset 0 in host order, which the reversal has already
            // aligned. It throws ArgumentException when the array is shorter than the type, e.g. a
            // 2-byte array with code 0x04. The single-byte cases read only value[0] and ignore any
            // further bytes.
            switch (typenumber)
            {
                //Bool - uint8
                case 0x01:
                    stringvalue = Convert.ToByte(value[0]).ToString();
                    break;
                //Bool-Array
                case 0x11:
                    stringvalue = Convert.ToByte(value[0]).ToString();
                    break;
                //time
                case 0x0D:
                    stringvalue = BitConverter.ToUInt64(value, 0).ToString();
                    break;
                //time-array
                case 0x0F:
                    stringvalue = BitConverter.ToUInt64(value, 0).ToString();
                    break;
                //int32
                case 0x04:
                    stringvalue = BitConverter.ToInt32(value, 0).ToString();
                    break;
                //uint32
                case 0x13:
                    stringvalue = BitConverter.ToUInt32(value, 0).ToString();
                    break;
                //int16
                case 0x03:
                    stringvalue = BitConverter.ToInt16(value, 0).ToString();
                    break;
                //int64
                case 0x05:
                    stringvalue = BitConverter.ToInt64(value, 0).ToString();
                    break;
                //uint64
                case 0x0B:
                    stringvalue = BitConverter.ToInt64(value, 0).ToString();
                    break;
                //date
                case 0x14:
                    stringvalue = BitConverter.ToUInt64(value, 0).ToString();
                    break;
                //date-array
                case 0x0A:
                    stringvalue = BitConverter.ToSingle(value, 0).ToString();
                    break;
                //int8
                case 0x02:
                    // Casting to sbyte reinterprets the raw byte, so 0xFF prints as -1 and 0x80 as
                    // -128.
                    stringvalue = ((sbyte)value[0]).ToString();
                    break;
                //string
                case 0x10:
                    // len counts every non-zero byte in the array, not the position of the first
                    // zero, and the first len bytes are decoded. For zero-padded data such as
                    // {0x41, 0x42, 0, 0, 0}, len is 2 and the text is "AB".
                    int len = 0;
                    foreach (byte b in value)
                    {
                        if (b != 0)
                        {
                            len++;
                        }
                    }
                    // Encoding.UTF8.GetString substitutes U+FFFD for invalid byte sequences rather
                    // than throwing, so malformed text still yields true.
                    stringvalue = Encoding.UTF8.GetString(value, 0, len);
                    break;
                //uint8
                case 0x0C:
                    stringvalue = Convert.ToByte(value[0]).ToString();
                    break;
                //uint32-array
                case 0x0E:
                    stringvalue = BitConverter.ToUInt64(value, 0).ToString();
                    break;
                //uint16
                case 0x08:
                    stringvalue = BitConverter.ToUInt32(value, 0).ToString();
                    break;
                //int16-array
                case 0x07:
                    stringvalue = BitConverter.ToUInt16(value, 0).ToString();
                    break;
                //uint16-array
                case 0x09:
                    stringvalue = BitConverter.ToUInt64(value, 0).ToString();
                    break;
                //undefined
                case 0x00:
                    return false;
                //uint8
                case 0x06:
                    stringvalue = Convert.ToByte(value[0]).ToString();
                    break;
                //uint8-array
                case 0x12:
                    stringvalue = BitConverter.ToUInt16(value, 0).ToString();
                    break;
                //uuid
                case 0x3f3:
                    // Delegates to TryFormatUuid, which needs exactly 16 bytes. It rethrows any
                    // formatting error wrapped in a new Exception instead of returning false.
                    return TryFormatUuid(value, ref stringvalue);
                default:
                    return false;
            }

            return true;
        }
        /// <summary>
        /// On success, replaces the ref array with a newly allocated one. Numeric cases assign only
        /// after TryParse succeeds, so a parse failure returns false with the caller's array
        /// unchanged. Parsing uses the current culture, and out-of-range text such as "300" for a
        /// one-byte code fails.
        /// </summary>
        public bool EncodeStringToBytes(string stringvalue, int typenumber, ref byte[] value)
        {
            // Code n in 801..899 gives a buffer of n - 800 bytes, e.g. 810 gives 10. Shorter text
            // stays zero-padded, and DecodeBytesToString strips that padding; longer text is cut
            // at that byte count. This branch returns before the byte-order step at the end, so
            // fixed strings are never reversed.
            if (typenumber > 800 && typenumber <= 899)  //String bis max 99 Buchstaben große oder kleine Zeichenkette
            {
                byte[] bytestring = Encoding.UTF8.GetBytes(stringvalue);
                value = new byte[typenumber - 800];

                // Copies byte by byte up to the buffer length. Positions past the text keep the
                // zero they got at allocation.
                for (int i = 0; i < value.Length; i++)
                {
                    if (bytestring.Length > i)
                    {
                        value[i] = bytestring[i];
                    }
                }
                return true;
            }

            // Code 253 always gets a 251-byte buffer and, like the 801..899 branch, returns before
            // the byte-order step.
            if (typenumber == 253)
            {
                byte[] bytestring = Encoding.UTF8.GetBytes(stringvalue);
                value = new byte[251];

                for (int i = 0; i < value.Length; i++)
                {
                    if (bytestring.Length > i)
                    {
                        value[i] = bytestring[i];
                    }
                }
                // Overwrites the last byte even when the text filled it, so at most 250 text bytes
                // survive and the buffer always ends in a zero. A 300-byte text keeps only its
                // first 250 bytes.
                value[value.Length - 1] = 0;
                return true;
            }

            // Numeric cases build their bytes by shifting, least significant byte first, whatever
            // the host order. The common step after the switch reverses them when _littleEndian
            // and the host order disagree.
            switch (typenumber)
            {
                //Bool - uint8
                case 0x01:
                    byte boolval = 0;
                    if (byte.TryParse(stringvalue, out boolval))
                    {
                        value = new byte[1];
                        value[0] = boolval;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //Bool-Array
                case 0x11:
                    byte boolvalarray = 0;
                    if (byte.TryParse(stringvalue, out boolvalarray))
                    {
                        value = new byte[1];
                        value[0] = boolvalarray;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //time - uint64
                case 0x0D:
                    ulong time = 0;
                    // 8 * i binds tighter than >>, so byte i takes bits 8i to 8i+7, and i == 0 is
                    // the same as a shift of zero. For 258 (0x102) the array is {0x02, 0x01, 0, 0,
                    // 0, 0, 0, 0}.
                    if (ulong.TryParse(stringvalue, out time))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)time;
                            }
                            else
                            {
                                value[i] = (byte)(time >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //time-array - uint64
                case 0x0F:
                    ulong timearray = 0;
                    if (ulong.TryParse(stringvalue, out timearray))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)timearray;
                            }
                            else
                            {
                                value[i] = (byte)(timearray >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //int32
                case 0x04:
                    // >> is arithmetic for negative ints, so sign bits fill the upper bytes: -2
                    // (0xFFFFFFFE) gives {0xFE, 0xFF, 0xFF, 0xFF}.
                    int int32 = 0;
                    if (int.TryParse(stringvalue, out int32))
                    {
                        value = new byte[4];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)int32;
                            }
                            else
                            {
                                value[i] = (byte)(int32 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint32
                case 0x13:
                    uint unint32 = 0;
                    if (uint.TryParse(stringvalue, out unint32))
                    {
                        value = new byte[4];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)unint32;
                            }
                            else
                            {
                                value[i] = (byte)(unint32 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //int16
                case 0x03:
                    short int16 = 0;
                    if (short.TryParse(stringvalue, out int16))
                    {
                        value = new byte[2];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)int16;
                            }
                            else
                            {
                                // The short is promoted to int before shifting, so -2 still yields
                                // {0xFE, 0xFF} for the two bytes kept.
                                value[i] = (byte)(int16 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //int64
                case 0x05:
                    long int64 = 0;
                    if (Int64.TryParse(stringvalue, out int64))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)int64;
                            }
                            else
                            {
                                value[i] = (byte)(int64 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint64
                case 0x0B:
                    long unint64 = 0;
                    if (Int64.TryParse(stringvalue, out unint64))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)unint64;
                            }
                            else
                            {
                                value[i] = (byte)(unint64 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //date
                case 0x14:
                    ulong date = 0;
                    if (ulong.TryParse(stringvalue, out date))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)date;
                            }
                            else
                            {
                                value[i] = (byte)(date >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //date-array
                case 0x0A:
                    // The float's bit pattern is taken as an Int32 through BitConverter and then
                    // shifted out least significant byte first. On a little-endian host, 1.0f
                    // (0x3F800000) becomes {0x00, 0x00, 0x80, 0x3F}. Case 0x0A of
                    // DecodeBytesToString reads that back with ToSingle.
                    Int32 dateflvarray = 0;
                    float dateflv = 0;
                    if (float.TryParse(stringvalue, out dateflv))
                    {
                        dateflvarray = BitConverter.ToInt32(BitConverter.GetBytes(dateflv), 0);
                        value = new byte[4];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)dateflvarray;
                            }
                            else
                            {
                                value[i] = (byte)(dateflvarray >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //int8 - sbyte
                case 0x02:
                    // The cast keeps the two's-complement bit pattern, so -1 is stored as 0xFF and
                    // 127 as 0x7F.
                    sbyte unint8 = 0;
                    if (sbyte.TryParse(stringvalue, out unint8))
                    {
                        value = new byte[1];
                        value[0] = (byte)unint8;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //string
                case 0x10:
                    // Plain UTF-8 bytes with no padding or terminator. An empty string gives an
                    // empty array, which DecodeBytesToString would reject at its length check.
                    // Unlike fixed strings, this array does go through the byte-order step below.
                    value = Encoding.UTF8.GetBytes(stringvalue);
                    break;
                //uint8
                case 0x0C:
                    byte uint8 = 0;
                    if (byte.TryParse(stringvalue, out uint8))
                    {
                        value = new byte[1];
                        value[0] = uint8;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint32-array
                case 0x0E:
                    ulong uint32array = 0;
                    if (ulong.TryParse(stringvalue, out uint32array))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)uint32array;
                            }
                            else
                            {
                                value[i] = (byte)(uint32array >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint16
                case 0x08:
                    uint unint16 = 0;
                    if (uint.TryParse(stringvalue, out unint16))
                    {
                        value = new byte[4];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)unint16;
                            }
                            else
                            {
                                value[i] = (byte)(unint16 >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //int16-array
                case 0x07:
                    ushort unint16array = 0;
                    if (ushort.TryParse(stringvalue, out unint16array))
                    {
                        value = new byte[2];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)unint16array;
                            }
                            else
                            {
                                value[i] = (byte)(unint16array >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint16-array
                case 0x09:
                    ulong uint16array = 0;
                    if (ulong.TryParse(stringvalue, out uint16array))
                    {
                        value = new byte[8];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)uint16array;
                            }
                            else
                            {
                                value[i] = (byte)(uint16array >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //undefined
                case 0x00:
                    return false;
                //uint8
                case 0x06:
                    byte unint8value = 0;
                    if (byte.TryParse(stringvalue, out unint8value))
                    {
                        value = new byte[1];
                        value[0] = unint8value;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uint8-array
                case 0x12:
                    ushort uint8array = 0;
                    if (ushort.TryParse(stringvalue, out uint8array))
                    {
                        value = new byte[2];
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (i == 0)
                            {
                                value[i] = (byte)uint8array;
                            }
                            else
                            {
                                value[i] = (byte)(uint8array >> 8 * i);
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                    break;
                //uuid
                case 0x3f3:
                    // TryParseUuid replaces value before its own length check, so a false return
                    // here can leave the caller's array already replaced. Invalid hex throws
                    // rather than returning false.
                    if (!TryParseUuid(stringvalue, ref value))
                    {
                        return false;
                    }
                    break;
                // Codes not in the switch, such as 800 or 900, return false with value untouched
                // and skip the byte-order step.
                default:
                    return false;
            }

            // Combined with the shifting above, on a little-endian host _littleEndian true keeps
            // least-significant-first order and false gives most-significant-first. For example,
            // Int16 0x1234 becomes {0x34, 0x12} or {0x12, 0x34}.
            if (_littleEndian)
            {
                if (!BitConverter.IsLittleEndian)
                {
                    Array.Reverse(value);
                }

            }
            else
            {
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(value);
                }
            }

            return true;
        }

        /// <summary>
        /// Checks text for a code and stores the parsed value, boxed, in value. effect gets a
        /// looked-up message only when the decimal or negative check rejects the text, and stays
        /// empty on an ordinary parse failure. Several listed codes and every unlisted code throw
        /// instead of returning false, so callers must handle both outcomes.
        /// </summary>
        public bool TryParseValue(int typenumber, string stringvalue, ref object value, out string effect)
        {
            effect = string.Empty;
            switch (typenumber)
            {
                //Bool
                case 0x01:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    // The checks above run first, so "-1" fails with the negative message in
                    // effect rather than a bare false. Text outside 0..255 still fails here with
                    // effect empty.
                    byte boolvalue = 0;
                    if (byte.TryParse(stringvalue, out boolvalue))
                    {
                        value = boolvalue;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //Bool-Array
                case 0x11:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    byte boolarray = 0;
                    if (byte.TryParse(stringvalue, out boolarray))
                    {
                        value = boolarray;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //time
                case 0x0D:
                    // Time codes are not parsed here. They throw with a looked-up message instead
                    // of returning false.
                    throw new Exception(App.EncodedStrings.DecodeString(21045));
                //time-array
                case 0x0F:
                    throw new Exception(App.EncodedStrings.DecodeString(21114));
                //int32
                case 0x04:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    // Signed types skip the negative check, so "-5" reaches the parse. Only an
                    // inner separator is rejected early.
                    int int32 = 0;
                    if (Int32.TryParse(stringvalue, out int32))
                    {
                        value = int32;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //uint32
                case 0x13:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    uint unint32 = 0;
                    if (uint.TryParse(stringvalue, out unint32))
                    {
                        value = unint32;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //int16
                case 0x03:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    short int16 = 0;
                    if (short.TryParse(stringvalue, out int16))
                    {
                        value = int16;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //int64
                case 0x05:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    long int64 = 0;
                    if (long.TryParse(stringvalue, out int64))
                    {
                        value = int64;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //uint64
                case 0x0B:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    long unint64 = 0;
                    if (long.TryParse(stringvalue, out unint64))
                    {
                        value = unint64;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //date
                case 0x14:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    ulong date = 0;
                    if (ulong.TryParse(stringvalue, out date))
                    {
                        value = date;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //date-array
                case 0x0A:
                    // The float case has no decimal or negative check, so fractional and negative
                    // text go straight to float.TryParse.
                    if (float.TryParse(stringvalue, out float dateflv))
                    {
                        value = dateflv;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //int8 - sbyte
                case 0x02:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    sbyte int8 = 0;
                    if (sbyte.TryParse(stringvalue, out int8))
                    {
                        value = int8;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //string
                case 0x10:
                // The string codes 0x10 and 253 accept any text and return true without assigning
                // value, so the caller's object keeps whatever it held. Fixed-string codes
                // 801..899 are not listed and end at the final throw.
                case 253:
                    return true;
                //uint8
                case 0x0C:
                    // Like the time codes, these two throw rather than returning false.
                    throw new Exception(App.EncodedStrings.DecodeString(21201));
                //uint32-array
                case 0x0E:
                    throw new Exception(App.EncodedStrings.DecodeString(21270));
                //uint16
                case 0x08:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    // Unsigned cases reject a leading negative marker with its own message before
                    // the unsigned TryParse runs.
                    uint unint16 = 0;
                    if (uint.TryParse(stringvalue, out unint16))
                    {
                        value = unint16;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //int16-array
                case 0x07:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    ushort unint16array = 0;
                    if (ushort.TryParse(stringvalue, out unint16array))
                    {
                        value = unint16array;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //uint16-array
                case 0x09:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    ulong uint16array = 0;
                    if (ulong.TryParse(stringvalue, out uint16array))
                    {
                        value = uint16array;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //undefined
                case 0x00:
                    // Code 0x00 throws here, whereas both byte conversions return false for it.
                    throw new Exception(App.EncodedStrings.DecodeString(21353));
                //uint8
                case 0x06:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    //Negativer Zahlenwert
                    if (IsNegative(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20984);
                        return false;
                    }
                    byte unint8value = 0;
                    if (byte.TryParse(stringvalue, out unint8value))
                    {
                        value = unint8value;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                //uint8-array
                case 0x12:
                    //Kommastelle zusätzlich
                    if (HasDecimals(stringvalue))
                    {
                        effect = App.EncodedStrings.DecodeString(20933);
                        return false;
                    }
                    ushort uint8array = 0;
                    if (ushort.TryParse(stringvalue, out uint8array))
                    {
                        value = uint8array;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // Unlisted codes leave the switch and reach the throw below, so this method has no
                // false return for an unknown code.
                default:
                    break;
            }

            throw new Exception(App.EncodedStrings.DecodeString(21428));
        }

        /// <summary>
        /// Accepts hex text after removing the marker from entry 20798 wherever it occurs, two hex
        /// digits per byte. The byte count is checked only for evenness, not against 16. For
        /// example, 32 hex digits give 16 bytes, 30 give 15 and fail, and an odd trailing digit is
        /// dropped by the integer division.
        /// </summary>
        private static bool TryParseUuid(string value, ref byte[] uuid)
        {
            try
            {
                string uuidstring = value.Replace(App.EncodedStrings.DecodeString(20798), "");
                uuid = new byte[uuidstring.Length / 2];
                // uuid already refers to the new array here, so even this false return hands the
                // caller a replaced array.
                if (uuid.Length % 2 != 0)
                {
                    return false;
                }

                for (int i = 0; i < uuid.Length; i++)
                {
                    // NumberStyles.HexNumber accepts either letter case. A non-hex pair throws
                    // FormatException, which the catch below wraps.
                    uuid[i] = byte.Parse(uuidstring.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Every failure inside, including a null input, surfaces as a plain Exception
                // whose message is a looked-up prefix plus the original message. The original
                // exception is not attached as an inner exception.
                throw new Exception(App.EncodedStrings.DecodeString(21483) + ex.Message);
            }
        }
        /// <summary>
        /// Formats each of the 16 bytes with the format string from entry 21532 and appends it,
        /// then inserts the marker from entry 20798 at four positions. Each Insert works on the
        /// result of the previous one, so the later indices already count the earlier insertions.
        /// Any other length returns false with stringvalue unchanged.
        /// </summary>
        private static bool TryFormatUuid(byte[] uuid, ref string stringvalue)
        {
            try
            {
                //check if uuid is valid
                if (uuid.Length != 16)
                {
                    return false;
                }
                   
                // Reset before appending because stringvalue is a ref argument that may still hold
                // earlier text.
                stringvalue = string.Empty;
                for (int i = 0; i < uuid.Length; i++)
                {
                    stringvalue += uuid[i].ToString(App.EncodedStrings.DecodeString(21532));
                }
                stringvalue = stringvalue.Insert(8, App.EncodedStrings.DecodeString(20798));
                stringvalue = stringvalue.Insert(13, App.EncodedStrings.DecodeString(20798));
                stringvalue = stringvalue.Insert(18, App.EncodedStrings.DecodeString(20798));
                stringvalue = stringvalue.Insert(23, App.EncodedStrings.DecodeString(20798));

                return true;
            }
            catch (Exception ex)
            {
                // Same wrapping as in TryParseUuid: the caller sees a plain Exception carrying
                // only a looked-up prefix and the original message.
                throw new Exception(App.EncodedStrings.DecodeString(21483) + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// A change affects only later calls. Arrays already encoded or decoded keep the order they
        /// were produced in.
        /// </summary>
        public bool LittleEndian { get => _littleEndian; set => _littleEndian = value; }
    }
}
