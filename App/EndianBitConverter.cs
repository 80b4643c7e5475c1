/*
 * Reads and writes integers, IEEE floats, fixed-point values, UTF-8 strings and raw bytes in byte
 * arrays at a given offset, with byte order chosen per call. Each read or write method takes an
 * isLittleEndian flag and compares it with the shared static IsLittleEndian setting. For the
 * integer and fixed-point methods, a match puts the low byte first and a mismatch puts the high
 * byte first. The float and double methods start from BitConverter's machine order and reverse it
 * on a mismatch. The GetBytes overloads allocate an array of the type's width and delegate to the
 * matching Write method, while the To* methods reinterpret boxed values between signed and
 * unsigned types by writing bytes and reading them back.
 */
using System;
using System.Linq;
using System.Text;

namespace App
{
    public static class EndianBitConverter
    {
        /// <summary>
        /// Backing field for IsLittleEndian. It is static, so one value is shared by every caller,
        /// and changing it flips the meaning of the flag passed to every read and write method.
        /// Inside those methods a parameter of the same name hides this field, which is why they
        /// compare against the property.
        /// </summary>
        private static bool isLittleEndian;

        /// <summary>
        /// Starts with IsLittleEndian true, so by default passing true to an integer method lays
        /// out the low byte first and passing false the high byte first.
        /// </summary>
        static EndianBitConverter()
        {
            IsLittleEndian = true;
        }

        /// <summary>
        /// Changing this at run time changes how every later call interprets its flag, including
        /// reads of data written earlier under the other setting.
        /// </summary>
        public static bool IsLittleEndian
        {
            get { return isLittleEndian; }
            set { isLittleEndian = value; }
        }

        #region Convert Type to Type

        /// <summary>
        /// Returns the value boxed as object rather than as T; types other than the ones tested
        /// below fall through and come back unchanged. Conversions through Convert use the
        /// invariant culture, so the result does not depend on the machine's locale.
        /// </summary>
        public static object ConvertTo<T>(object v)
        {
            if (typeof(T) == typeof(byte))
            {
                return Convert.ToByte(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(sbyte))
            {
                // Unlike the other cases, this accepts only a boxed sbyte or byte and throws
                // ArgumentException for anything else, including strings.
                return ToSByte(v);
            }
            if (typeof(T) == typeof(ushort))
            {
                return Convert.ToUInt16(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(short))
            {
                short s;
                // A null v throws NullReferenceException here. Values that do not fit a short,
                // such as 40000, fail the parse and are read as ushort instead, then reinterpreted
                // as two's complement: 40000 is 0x9C40, giving 64 + (short)0x9C00 = -25536.
                if (short.TryParse(v.ToString(), out s))
                    return s;
                else
                    return ToInt16(Convert.ToUInt16(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            if (typeof(T) == typeof(uint))
            {
                return Convert.ToUInt32(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(int))
            {
                int i;
                // Same fallback as for short: 4294967295 fails to parse as int, converts to uint
                // and comes back as -1.
                if (int.TryParse(v.ToString(), out i))
                    return i;
                else
                    return ToInt32(Convert.ToUInt32(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            if (typeof(T) == typeof(ulong))
            {
                return Convert.ToUInt64(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(long))
            {
                long l;
                // Same fallback for 64 bits, so 18446744073709551615 fails the long parse and
                // becomes -1.
                if (long.TryParse(v.ToString(), out l))
                    return l;
                else
                    return ToInt64(Convert.ToUInt64(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            if (typeof(T) == typeof(double))
            {
                return Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            if (typeof(T) == typeof(decimal))
            {
                return Convert.ToDecimal(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            return v;
        }

        #endregion

        #region Convert INT8 to Type

        /// <summary>
        /// Reinterprets the bit pattern rather than checking the range, so a byte 200 comes back as
        /// -56.
        /// </summary>
        public static sbyte ToSByte(object v)
        {
            if (v is sbyte)
                return ((sbyte)v);
            if (v is byte)
                return ToSByte(GetBytes(((byte)v), true), 0, true);
            throw new ArgumentException(String.Format("Cannot convert {0} to 5rbyte", v.GetType()));
        }

        /// <summary>
        /// The isLittleEndian argument on the single-byte methods only gives them the same
        /// signature as the wider ones, since one byte has no order.
        /// </summary>
        public static sbyte ToSByte(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            return ((sbyte)buffer[startIndex]);
        }

        public static void WriteSByte(byte[] buffer, int startIndex, sbyte v, bool isLittleEndian)
        {
            buffer[startIndex] = (byte)v;
        }

        public static byte[] GetBytes(sbyte v, bool isLittleEndian)
        {
            byte[] buffer = new byte[1];
            WriteSByte(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert UINT8 to Type

        public static byte ReadByte(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            return buffer[startIndex];
        }

        public static void WriteByte(byte[] buffer, int startIndex, byte v, bool isLittleEndian)
        {
            buffer[startIndex] = v;
        }

        public static byte[] GetBytes(byte v, bool isLittleEndian)
        {
            byte[] buffer = new byte[1];
            WriteByte(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert INT16 to Type

        /// <summary>
        /// A byte argument passes through ToSByte, so byte 200 becomes -56 rather than 200. A
        /// ushort is written and read back with the same flag, so the result is the same
        /// two's-complement value whatever IsLittleEndian holds.
        /// </summary>
        public static short ToInt16(object v)
        {
            if (v is short)
                return ((short)v);
            if (v is sbyte || v is byte)
                return ToSByte(v);
            if (v is ushort)
                return ReadInt16(GetBytes((ushort)v, true), 0, true);
            throw new ArgumentException(String.Format("Cannot convert {0} to 5rshort", v.GetType()));
        }

        public static short ReadInt16(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            short v;
            // The parameter is compared with the shared setting: equal means byte startIndex holds
            // the low byte, unequal means it holds the high byte. Two bytes from startIndex must
            // exist, or IndexOutOfRangeException is thrown.
            if (isLittleEndian == IsLittleEndian)
            {
                v = (short)buffer[startIndex];
                // The cast to short keeps only 16 bits, so a high byte of 0x80 or more makes the
                // sum negative. For example, 0x34 then 0x92 gives 52 + (-28160) = -28108.
                v += (short)(buffer[startIndex + 1] << 8);
            }
            else
            {
                v = (short)buffer[startIndex + 1];
                v += (short)(buffer[startIndex] << 8);
            }
            return v;
        }

        /// <summary>
        /// Writes the same layout that ReadInt16 reads with the same flag, so a write followed by a
        /// read with matching flags returns the original value.
        /// </summary>
        public static void WriteInt16(byte[] buffer, int startIndex, short v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
            }
            else
            {
                buffer[startIndex + 1] = (byte)v;
                buffer[startIndex] = (byte)(v >> 8);
            }
        }

        /// <summary>
        /// Allocates exactly the type's width before delegating; the other GetBytes overloads
        /// follow the same pattern with their own sizes.
        /// </summary>
        public static byte[] GetBytes(short v, bool isLittleEndian)
        {
            byte[] buffer = new byte[2];
            WriteInt16(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert UINT16 to Type

        public static ushort ReadUInt16(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            ushort v;
            // Reading 0x34 then 0x12 in the matching order yields 0x1234 = 4660; in the other
            // order the same bytes give 0x3412.
            if (isLittleEndian == IsLittleEndian)
            {
                v = (ushort)buffer[startIndex];
                v += (ushort)(buffer[startIndex + 1] << 8);
            }
            else
            {
                v = (ushort)buffer[startIndex + 1];
                v += (ushort)(buffer[startIndex] << 8);
            }
            return v;
        }

        public static void WriteUInt16(byte[] buffer, int startIndex, ushort v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
            }
            else
            {
                buffer[startIndex + 1] = (byte)v;
                buffer[startIndex] = (byte)(v >> 8);
            }
        }

        public static byte[] GetBytes(ushort v, bool isLittleEndian)
        {
            byte[] buffer = new byte[2];
            WriteUInt16(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert INT32 to Type

        /// <summary>
        /// Short-width types go through ToInt16 first, so ushort 65535 becomes -1 and byte 200
        /// becomes -56 before widening. Convert.ToInt32 rounds floats to the nearest integer with
        /// halves going to the even neighbour (2.5 gives 2) and throws OverflowException when out
        /// of range. Long, ulong, decimal and strings throw ArgumentException.
        /// </summary>
        public static int ToInt32(object v)
        {
            if (v is int)
                return ((int)v);
            if (v is short || v is ushort || v is sbyte || v is byte)
                return ToInt16(v);
            if (v is uint)
                return ReadInt32(GetBytes((uint)v, true), 0, true);
            if (v is float || v is double)
                return Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
            throw new ArgumentException(String.Format("Cannot convert {0} to 5rint", v.GetType()));
        }

        public static int ReadInt32(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            int v;
            if (isLittleEndian == IsLittleEndian)
            {
                v = buffer[startIndex];
                v += buffer[startIndex + 1] << 8;
                v += buffer[startIndex + 2] << 16;
                // Shifting a byte of 0x80 or more by 24 in int arithmetic sets the sign bit, so
                // the sum wraps to the negative two's-complement value in the default unchecked
                // context.
                v += buffer[startIndex + 3] << 24;
            }
            else
            {
                v = buffer[startIndex + 3];
                v += buffer[startIndex + 2] << 8;
                v += buffer[startIndex + 1] << 16;
                v += buffer[startIndex] << 24;
            }
            return v;
        }

        public static void WriteInt32(byte[] buffer, int startIndex, int v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
                buffer[startIndex + 2] = (byte)(v >> 16);
                buffer[startIndex + 3] = (byte)(v >> 24);
            }
            else
            {
                buffer[startIndex + 3] = (byte)v;
                buffer[startIndex + 2] = (byte)(v >> 8);
                buffer[startIndex + 1] = (byte)(v >> 16);
                buffer[startIndex] = (byte)(v >> 24);
            }
        }

        public static byte[] GetBytes(int v, bool isLittleEndian)
        {
            byte[] buffer = new byte[4];
            WriteInt32(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert UINT32 to Type

        public static uint ReadUInt32(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            uint v;
            if (isLittleEndian == IsLittleEndian)
            {
                v = buffer[startIndex];
                // Casting each byte to uint before the shift keeps the arithmetic unsigned, so a
                // top byte of 0xFF adds 0xFF000000 without passing through a negative int.
                v += (uint)buffer[startIndex + 1] << 8;
                v += (uint)buffer[startIndex + 2] << 16;
                v += (uint)buffer[startIndex + 3] << 24;
            }
            else
            {
                v = buffer[startIndex + 3];
                v += (uint)buffer[startIndex + 2] << 8;
                v += (uint)buffer[startIndex + 1] << 16;
                v += (uint)buffer[startIndex] << 24;
            }
            return v;
        }

        public static void WriteUInt32(byte[] buffer, int startIndex, uint v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
                buffer[startIndex + 2] = (byte)(v >> 16);
                buffer[startIndex + 3] = (byte)(v >> 24);
            }
            else
            {
                buffer[startIndex + 3] = (byte)v;
                buffer[startIndex + 2] = (byte)(v >> 8);
                buffer[startIndex + 1] = (byte)(v >> 16);
                buffer[startIndex] = (byte)(v >> 24);
            }
        }

        public static byte[] GetBytes(uint v, bool isLittleEndian)
        {
            byte[] buffer = new byte[4];
            WriteUInt32(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert INT64 to Type

        /// <summary>
        /// Any 32-bit or narrower type goes through ToInt32, so uint 4294967295 becomes -1 here
        /// rather than 4294967295.
        /// </summary>
        public static long ToInt64(object v)
        {
            if (v is long)
                return ((long)v);
            if (v is int || v is uint || v is short || v is ushort || v is sbyte || v is byte)
                return ToInt32(v);
            if (v is ulong)
                return ReadInt64(GetBytes((ulong)v, true), 0, true);
            throw new ArgumentException(String.Format("Cannot convert {0} to 5rlong", v.GetType()));
        }

        public static long ReadInt64(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            long v;
            if (isLittleEndian == IsLittleEndian)
            {
                v = buffer[startIndex];
                // The cast to long before shifting is needed: shifting an int by 32 or more uses
                // only the low five bits of the count, so without the cast << 32 would act as <<
                // 0.
                v += (long)buffer[startIndex + 1] << 8;
                v += (long)buffer[startIndex + 2] << 16;
                v += (long)buffer[startIndex + 3] << 24;
                v += (long)buffer[startIndex + 4] << 32;
                v += (long)buffer[startIndex + 5] << 40;
                v += (long)buffer[startIndex + 6] << 48;
                v += (long)buffer[startIndex + 7] << 56;
            }
            else
            {
                v = buffer[startIndex + 7];
                v += (long)buffer[startIndex + 6] << 8;
                v += (long)buffer[startIndex + 5] << 16;
                v += (long)buffer[startIndex + 4] << 24;
                v += (long)buffer[startIndex + 3] << 32;
                v += (long)buffer[startIndex + 2] << 40;
                v += (long)buffer[startIndex + 1] << 48;
                v += (long)buffer[startIndex] << 56;
            }
            return v;
        }

        /// <summary>
        /// Each shift is arithmetic on the signed value and the byte cast keeps only the low 8
        /// bits, so negative numbers are written in two's complement, e.g. -1 as eight 0xFF bytes.
        /// </summary>
        public static void WriteInt64(byte[] buffer, int startIndex, long v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
                buffer[startIndex + 2] = (byte)(v >> 16);
                buffer[startIndex + 3] = (byte)(v >> 24);
                buffer[startIndex + 4] = (byte)(v >> 32);
                buffer[startIndex + 5] = (byte)(v >> 40);
                buffer[startIndex + 6] = (byte)(v >> 48);
                buffer[startIndex + 7] = (byte)(v >> 56);
            }
            else
            {
                buffer[startIndex + 7] = (byte)v;
                buffer[startIndex + 6] = (byte)(v >> 8);
                buffer[startIndex + 5] = (byte)(v >> 16);
                buffer[startIndex + 4] = (byte)(v >> 24);
                buffer[startIndex + 3] = (byte)(v >> 32);
                buffer[startIndex + 2] = (byte)(v >> 40);
                buffer[startIndex + 1] = (byte)(v >> 48);
                buffer[startIndex] = (byte)(v >> 56);
            }
        }

        public static byte[] GetBytes(long v, bool isLittleEndian)
        {
            byte[] buffer = new byte[8];
            WriteInt64(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert UINT64 to Type

        public static ulong ReadUInt64(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            ulong v;
            if (isLittleEndian == IsLittleEndian)
            {
                v = buffer[startIndex];
                // As in ReadInt64, each byte is widened to ulong before the shift so that counts
                // of 32 to 56 take effect.
                v += (ulong)buffer[startIndex + 1] << 8;
                v += (ulong)buffer[startIndex + 2] << 16;
                v += (ulong)buffer[startIndex + 3] << 24;
                v += (ulong)buffer[startIndex + 4] << 32;
                v += (ulong)buffer[startIndex + 5] << 40;
                v += (ulong)buffer[startIndex + 6] << 48;
                v += (ulong)buffer[startIndex + 7] << 56;
            }
            else
            {
                v = buffer[startIndex + 7];
                v += (ulong)buffer[startIndex + 6] << 8;
                v += (ulong)buffer[startIndex + 5] << 16;
                v += (ulong)buffer[startIndex + 4] << 24;
                v += (ulong)buffer[startIndex + 3] << 32;
                v += (ulong)buffer[startIndex + 2] << 40;
                v += (ulong)buffer[startIndex + 1] << 48;
                v += (ulong)buffer[startIndex] << 56;
            }
            return v;
        }

        public static void WriteUInt64(byte[] buffer, int startIndex, ulong v, bool isLittleEndian)
        {
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)v;
                buffer[startIndex + 1] = (byte)(v >> 8);
                buffer[startIndex + 2] = (byte)(v >> 16);
                buffer[startIndex + 3] = (byte)(v >> 24);
                buffer[startIndex + 4] = (byte)(v >> 32);
                buffer[startIndex + 5] = (byte)(v >> 40);
                buffer[startIndex + 6] = (byte)(v >> 48);
                buffer[startIndex + 7] = (byte)(v >> 56);
            }
            else
            {
                buffer[startIndex + 7] = (byte)v;
                buffer[startIndex + 6] = (byte)(v >> 8);
                buffer[startIndex + 5] = (byte)(v >> 16);
                buffer[startIndex + 4] = (byte)(v >> 24);
                buffer[startIndex + 3] = (byte)(v >> 32);
                buffer[startIndex + 2] = (byte)(v >> 40);
                buffer[startIndex + 1] = (byte)(v >> 48);
                buffer[startIndex] = (byte)(v >> 56);
            }
        }

        public static byte[] GetBytes(ulong v, bool isLittleEndian)
        {
            byte[] buffer = new byte[8];
            WriteUInt64(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert Fixed to Type

        /// <summary>
        /// Reads a 32-bit signed integer in the same layout as ReadInt32 and divides it by 10000 in
        /// decimal, so 123456 becomes 12.3456 and -5 becomes -0.0005 before the final conversion to
        /// double.
        /// </summary>
        public static double ReadScaledDouble(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            int v;
            if (isLittleEndian == IsLittleEndian)
            {
                v = (int)buffer[startIndex];
                v += (int)(buffer[startIndex + 1] << 8);
                v += (int)(buffer[startIndex + 2] << 16);
                v += (int)(buffer[startIndex + 3] << 24);
            }
            else
            {
                v = (int)buffer[startIndex + 3];
                v += (int)(buffer[startIndex + 2] << 8);
                v += (int)(buffer[startIndex + 1] << 16);
                v += (int)(buffer[startIndex] << 24);
            }
            return Convert.ToDouble(Decimal.Divide(v, 10000), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void WriteScaledDouble(byte[] buffer, int startIndex, double v, bool isLittleEndian, bool isFixed)
        {
            // Scales by 10000 and rounds to the nearest integer with halves to even, so 1.23456
            // gives 12345.6 and is stored as 12346. The cast to decimal throws OverflowException
            // for NaN or infinity. Convert.ToInt32 throws OverflowException when the scaled value
            // leaves the int range, i.e. above about 214748.3647 in magnitude.
            int newV = Convert.ToInt32(Decimal.Multiply((Decimal)v, 10000), System.Globalization.CultureInfo.InvariantCulture);
            if (isLittleEndian == IsLittleEndian)
            {
                buffer[startIndex] = (byte)newV;
                buffer[startIndex + 1] = (byte)(newV >> 8);
                buffer[startIndex + 2] = (byte)(newV >> 16);
                buffer[startIndex + 3] = (byte)(newV >> 24);
            }
            else
            {
                buffer[startIndex + 3] = (byte)newV;
                buffer[startIndex + 2] = (byte)(newV >> 8);
                buffer[startIndex + 1] = (byte)(newV >> 16);
                buffer[startIndex] = (byte)(newV >> 24);
            }
        }

        /// <summary>
        /// The third argument is what separates this 4-byte scaled overload from the 8-byte IEEE
        /// GetBytes(double, bool) below; calls with two arguments get the IEEE form.
        /// </summary>
        public static byte[] GetBytes(double v, bool isLittleEndian, bool isFixed)
        {
            byte[] buffer = new byte[4];
            WriteScaledDouble(buffer, 0, v, isLittleEndian, isFixed);
            return buffer;
        }

        #endregion

        #region Convert String to Type

        /// <summary>
        /// Counts bytes from startIndex up to the first zero or the end of the buffer, caps the
        /// count at maxLen when maxLen is nonzero, and decodes that many bytes as UTF-8. For
        /// "AB\0C" from index 0 the count stops at 2 and "AB" is returned; with no zero, the rest
        /// of the buffer is used.
        /// </summary>
        public static string ReadCString(byte[] buffer, int startIndex = 0, int maxLen = 0)
        {
            int strLen = 0;
            for (int i = startIndex; i < buffer.Length; i++, strLen++)
            {
                if (buffer[i] == 0x0)
                {
                    break;
                }
            }
            // The cap counts bytes, not characters, so a limit that falls inside a multi-byte
            // UTF-8 sequence leaves a partial character that decodes to the replacement character.
            if (maxLen != 0 && strLen > maxLen)
            {
                strLen = maxLen;
            }
            return Encoding.UTF8.GetString(buffer, startIndex, strLen);
        }

        /// <summary>
        /// Writes the UTF-8 bytes of v at startIndex. A positive bufferLen is a fixed field width
        /// that truncates longer text and zero-pads shorter text. The destination must have room
        /// for the field, or for the text plus terminator when bufferLen is 0.
        /// </summary>
        public static void WriteString(byte[] buffer, int startIndex, string v, int bufferLen = 0, bool includeEndNull = false)
        {
            byte[] strBytes = GetBytes(v, false);
            int len = strBytes.Length;
            if ((bufferLen > 0) && (bufferLen < strBytes.Length))
            {
                len = bufferLen;
            }
            for (int i = 0; i < len; i++)
            {
                buffer[startIndex + i] = strBytes[i];
            }
            // Reached when the text filled or overflowed the field, or when no width was given
            // (bufferLen 0). With a width, the terminator replaces the field's last byte, so
            // "ABCDE" in a 4-byte field becomes "ABC\0". Without a width, it goes just after the
            // text and needs one extra byte of room.
            if (len >= bufferLen)
            {
                if (includeEndNull)
                {
                    buffer[startIndex + (bufferLen > 0 ? bufferLen : len + 1) - 1] = 0x0;
                }
                return;
            }
            // Shorter text is zero-padded to the full width, so "AB" in a 4-byte field becomes
            // "AB\0\0" and ends up terminated even without includeEndNull.
            for (int j = len; j < bufferLen; j++)
            {
                buffer[startIndex + j] = 0x0;
            }
        }

        /// <summary>
        /// With endNull the array is one byte longer than the UTF-8 text. A new array starts
        /// zeroed, so the trailing byte is already the terminator without an explicit write.
        /// </summary>
        public static byte[] GetBytes(string v, bool endNull = false)
        {
            byte[] strBytes = Encoding.UTF8.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            if (!endNull)
            {
                return strBytes;
            }

            byte[] data = new byte[strBytes.Length + 1];
            System.Buffer.BlockCopy(strBytes, 0, data, 0, strBytes.Length);
            return data;
        }

        #endregion

        #region Convert Hex to Type

        /// <summary>
        /// Parses hex two characters at a time, so "0A1B" becomes {0x0A, 0x1B}. An odd-length
        /// string throws at the last Substring, and a non-hex pair throws FormatException. The
        /// parsed bytes are then copied whole into buffer at startIndex.
        /// </summary>
        public static void WriteHexString(byte[] buffer, int startIndex, string hex, bool isLittleEndian)
        {
            byte[] hexBytes = new byte[hex.Length / 2];
            for (int i = 0; i < hex.Length; i += 2)
            {
                hexBytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            if (isLittleEndian == IsLittleEndian)
            {
                Array.Reverse(hexBytes);
            }
            WriteBytes(buffer, startIndex, hexBytes, 0, 0);
        }

        #endregion

        #region Convert DOUBLE to Type

        /// <summary>
        /// Unlike the integer methods, which place bytes themselves, this starts from BitConverter,
        /// which uses the machine's own byte order. The eight bytes are reversed only when the flag
        /// differs from IsLittleEndian, so on a little-endian machine with the default setting,
        /// true means little-endian.
        /// </summary>
        public static double ReadDouble(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            byte[] doubleByte = new byte[8];
            Buffer.BlockCopy(buffer, startIndex, doubleByte, 0, doubleByte.Length);
            if (isLittleEndian != IsLittleEndian)
            {
                Array.Reverse(doubleByte);
            }
            return BitConverter.ToDouble(doubleByte, 0);
        }

        /// <summary>
        /// Mirror of ReadDouble: the IEEE bytes from BitConverter are reversed on a flag mismatch
        /// and then copied to startIndex, so eight bytes from there must fit.
        /// </summary>
        public static void WriteDouble(byte[] buffer, int startIndex, double v, bool isLittleEndian)
        {
            byte[] temp = BitConverter.GetBytes(v);
            if (isLittleEndian != IsLittleEndian)
            {
                Array.Reverse(temp);
            }
            Buffer.BlockCopy(temp, 0, buffer, startIndex, temp.Length);
        }

        public static byte[] GetBytes(double v, bool isLittleEndian)
        {
            byte[] buffer = new byte[8];
            WriteDouble(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert FLOAT to Type

        /// <summary>
        /// Same scheme as ReadDouble for the 4-byte IEEE single; four bytes from startIndex must
        /// exist.
        /// </summary>
        public static float ReadSingle(byte[] buffer, int startIndex, bool isLittleEndian)
        {
            byte[] floatByte = new byte[4];
            Buffer.BlockCopy(buffer, startIndex, floatByte, 0, floatByte.Length);
            if (isLittleEndian != IsLittleEndian)
            {
                Array.Reverse(floatByte);
            }
            return BitConverter.ToSingle(floatByte, 0);
        }

        public static void WriteSingle(byte[] buffer, int startIndex, float v, bool isLittleEndian)
        {
            byte[] temp = BitConverter.GetBytes(v);
            if (isLittleEndian != IsLittleEndian)
            {
                Array.Reverse(temp);
            }
            Buffer.BlockCopy(temp, 0, buffer, startIndex, temp.Length);
        }

        public static byte[] GetBytes(float v, bool isLittleEndian)
        {
            byte[] buffer = new byte[4];
            WriteSingle(buffer, 0, v, isLittleEndian);
            return buffer;
        }

        #endregion

        #region Convert Bytes to Type

        /// <summary>
        /// Copies v from bufferStartIndex to its end into buffer at startIndex. A positive
        /// bufferLen caps the copy at that many bytes and zero-pads when the source is shorter: 3
        /// remaining source bytes with bufferLen 5 write those 3, then 2 zeros. With bufferLen 0,
        /// everything remaining is copied and nothing is padded.
        /// </summary>
        public static void WriteBytes(byte[] buffer, int startIndex, byte[] v, int bufferStartIndex = 0, int bufferLen = 0)
        {
            int vLen = v.Length - bufferStartIndex;
            if (bufferLen > 0)
            {
                if (bufferLen < vLen)
                {
                    vLen = bufferLen;
                }
            }
            for (int i = 0; i < vLen; i++)
            {
                buffer[startIndex + i] = v[bufferStartIndex + i];
            }
            if (vLen >= bufferLen)
            {
                return;
            }
            for (int j = vLen; j < bufferLen; j++)
            {
                buffer[startIndex + j] = 0x0;
            }
        }

        /// <summary>
        /// Returns a fresh array holding bufferLen bytes from startIndex; Buffer.BlockCopy throws
        /// ArgumentException if that range runs past the end of buffer.
        /// </summary>
        public static byte[] GetSubArray(byte[] buffer, int startIndex, int bufferLen)
        {
            byte[] newBytes = new byte[bufferLen];
            Buffer.BlockCopy(buffer, startIndex, newBytes, 0, bufferLen);
            return newBytes;
        }

        /// <summary>
        /// Works in two passes: the first totals the lengths so the result is allocated once, and
        /// the second copies each array in argument order at a running offset. No arguments give an
        /// empty array, and a null element throws NullReferenceException.
        /// </summary>
        public static byte[] ConcatBytes(params byte[][] buffers)
        {
            int vLen = 0;
            foreach (byte[] buffer in buffers)
            {
                vLen += buffer.Length;
            }
            byte[] bytes = new byte[vLen];
            int startIndex = 0;
            foreach (byte[] buffer in buffers)
            {
                Buffer.BlockCopy(buffer, 0, bytes, startIndex, buffer.Length);
                startIndex += buffer.Length;
            }
            return bytes;
        }

        #endregion
    }
}
