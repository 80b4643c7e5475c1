/*
 * Converts values to and from fixed-width byte fields selected by numeric type codes, in the byte
 * order each call passes in, except that text is encoded with a fixed order. WriteValue encodes a
 * value through GetBytes, copies it into the caller's buffer at an offset and zero-fills up to a
 * requested length. ReadValue decodes the same codes back into boxed values. GetTypeSize supplies
 * field widths, which ParseHex uses to size and pad hex text. The Is… predicates sort codes into
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace App
{
	/// <summary>
	/// Helper methods for dealing with datatypes
	/// </summary>
	public class DataCodec
	{
		/// <summary>
		/// Convert the input value into an array of bytes, each of the size specified by the type code
		/// </summary>
		public static void WriteValue ( byte[] buffer, int currentOffset, ushort ioType, bool isLittleEndian, 
			object value, int totalLength = 0 )
		{
			byte[ ] buf = GetBytes ( value, ioType, isLittleEndian );

			//copy to output
			Buffer.BlockCopy ( buf, 0, buffer, currentOffset, buf.Length );
			// When totalLength is left at zero or is no longer than the encoded bytes, nothing is
			// padded. For example, offset 10 with 4 encoded bytes and totalLength 6 zeroes
			// buffer[14] and buffer[15].
			if ( totalLength <= buf.Length )
				return;

			for ( int i = currentOffset + buf.Length; i < ( currentOffset + totalLength ); i++ )
			{
				buffer [ i ] = 0;
			}
		}

		/// <summary>
		/// Convert the byte array into an object as defined by the type
		/// </summary>
		public static object ReadValue ( byte[] buffer, int currentOffset, ushort ioType, 
			bool isLittleEndian, int length = 0)
		{
			// Codes that share a case decode with the same width and signedness. Any code without
			// a case throws instead of returning a value.
			switch ( ioType )
			{
				case 2:
					return EndianBitConverter.ToSByte ( buffer, currentOffset, isLittleEndian );
				case 1:
				case 5:
					return EndianBitConverter.ReadByte ( buffer, currentOffset, isLittleEndian );
				case 3:
				case 33:
					return EndianBitConverter.ReadInt16 ( buffer, currentOffset, isLittleEndian );
				case 6:
					return EndianBitConverter.ReadUInt16 ( buffer, currentOffset, isLittleEndian );
				case 4:
				case 34:
					return EndianBitConverter.ReadInt32 ( buffer, currentOffset, isLittleEndian );
				case 7:
				case 13:
				case 35:
				case 52:
				case 54:
					return EndianBitConverter.ReadUInt32 ( buffer, currentOffset, isLittleEndian );
				case 9:
				case 10:
					// Only the text codes use length. The numeric reads take their width from the
					// code.
					return EndianBitConverter.ReadCString ( buffer, currentOffset, length );
				case 12:
				case 53:
					// Type codes 12 and 53 hold 6 bytes. They are widened into a zeroed 8-byte
					// buffer before the 64-bit read, so the two high-order bytes stay zero; high byte
					// first, the six bytes go at the end of the buffer.
					var longBuf = new byte [ 8 ];
					// With a little-endian buffer the six bytes fill indexes 0–5, and with
					// big-endian they fill indexes 2–7.
					Buffer.BlockCopy ( buffer, currentOffset, longBuf, isLittleEndian ? 0 : 2, 6 );
					return EndianBitConverter.ReadUInt64 ( longBuf, 0, isLittleEndian );
				default:
					throw new NotImplementedException ( $"Unknown PLC type [{ioType}]" );
			}
		}

		public static int GetTypeSize ( ushort typeCode )
		{
			switch (typeCode)
			{
				case 1:
				case 2:
				case 5:
				case 65:
					return 1;
				case 3:
				case 6:
				case 33:
				case 66:
					return 2;
				case 4:
				case 7:
				case 8:
				case 13:
				case 34:
				case 35:
				case 52:
				case 54:
				case 67:
					return 4;
				case 12:
				case 50:
				case 53:
					return 6;
				default:
					return 0;
			}
		}

		/// <summary>
		/// ParseHex sizes its output from GetTypeSize, so a code of size 0 yields an empty array.
		/// </summary>
		public static byte [ ] ParseHex(string value, ushort ioType, bool isLittleEndian)
		{
			int noBytes = GetTypeSize(ioType);
			var toReturn = new byte [ noBytes ];
		  int totalLength = noBytes * 2;
			// Hex text is padded with leading zeros to two characters per byte. For example, code
			// 3 (2 bytes) turns "A" into "000A". PadLeft never shortens text that is already
			// longer.
			value = value.PadLeft(totalLength, '0');
			EndianBitConverter.WriteHexString(toReturn, 0, value, isLittleEndian);
			return toReturn;
		}

		private static byte [] GetBytes( object value, ushort ioType, bool isLittleEndian)
		{
			switch ( ioType )
			{
				case 2:
					return EndianBitConverter.GetBytes(Convert.ToSByte(value, CultureInfo.InvariantCulture), isLittleEndian);
				case 1:
				case 5:
					return EndianBitConverter.GetBytes ( Convert.ToByte(value, CultureInfo.InvariantCulture), isLittleEndian );
				case 3:
				case 33:
					return EndianBitConverter.GetBytes ( Convert.ToInt16(value, CultureInfo.InvariantCulture), isLittleEndian );
				case 6:
					return EndianBitConverter.GetBytes ( Convert.ToUInt16(value, CultureInfo.InvariantCulture), isLittleEndian );
				case 4:
				case 34:
					return EndianBitConverter.GetBytes ( Convert.ToInt32(value, CultureInfo.InvariantCulture), isLittleEndian );
				case 9:
					// Code 9 text is always encoded with byte order false, whatever isLittleEndian
					// says.
					return EndianBitConverter.GetBytes ( Convert.ToString(value, CultureInfo.InvariantCulture), false );
				case 10:
					// A string for code 10 is split on '.' and ':' and each part becomes one byte.
					// For example, "1.2:3" gives bytes 1, 2 and 3. byte.Parse throws on an empty
					// part or a number outside 0–255.
					if(value is string strVal)
					{
						string [ ] arrParts = strVal.Split( (new [] { '.', ':' } ));
						var toReturn = new List<byte>();
						foreach ( var val in arrParts )
						{
							var iVal = byte.Parse ( val);
							toReturn.Add(iVal);
						}
						return toReturn.ToArray ( );
					}
					// A code 10 value that is not a string is encoded like code 9 text.
					return EndianBitConverter.GetBytes ( Convert.ToString(value, CultureInfo.InvariantCulture), false );
				case 7:
				case 13:
				case 35:
				case 52:
				case 54:
					return EndianBitConverter.GetBytes ( Convert.ToUInt32(value, CultureInfo.InvariantCulture), isLittleEndian );
				case 12:
				case 53:
					var longBytes = EndianBitConverter.GetBytes ( Convert.ToUInt64(value, CultureInfo.InvariantCulture), isLittleEndian );
					// The 8-byte encoding is trimmed to six bytes. Little-endian keeps the first
					// six, the low-order bytes, and big-endian drops the first two, so the two
					// high-order bytes of the value are discarded. This mirrors the widening in
					// ReadValue.
					return isLittleEndian ? longBytes.Take ( 6 ).ToArray ( ) : longBytes.Skip ( 2 ).ToArray ( );
				default:
					throw new NotImplementedException ( $"Unknown PLC type [{ioType}]" );
			}
		}

		public static bool IsExtendedType(ushort typeCode)
		{
			// Extended codes are the timestamp codes (53, 13, 54) plus 12 and 52.
			if ( IsTimestampType ( typeCode ) ||
				 typeCode == 12 ||
				 typeCode == 52 )
			{
				return true;
			}

			return false;
		}

		public static bool IsTimestampType(ushort typeCode)
		{
			if ( typeCode == 53 ||
				 typeCode == 13 ||
				 typeCode == 54 )
			{
				return true;
			}

			return false;
		}

		public static bool IsTextType(ushort typeCode)
		{
			return typeCode == 10 || typeCode == 9;
		}

		/// <summary>
		/// The numeric ranges are 1–8, 33–34 and 65–67. Zero and code 35 are not numeric, even
		/// though ReadValue decodes 35 as UInt32.
		/// </summary>
		public static bool IsNumericType ( ushort typeCode )
		{
			if ( typeCode > 0 && typeCode <= 8 )
				return true;

			if ( typeCode >= 33 && typeCode <= 34 )
				return true;

			if ( typeCode >= 65 && typeCode <= 67 )
				return true;

			return false;
		}
	}
}
