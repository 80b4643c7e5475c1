/*
 * Converts between delimited hex text and byte arrays, logging instead of throwing when a token
 * cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace App
{
	public abstract class HexConverter
	{
		protected HexConverter()
		{
		}
		/// <summary>
		/// Splits on the decoded delimiter characters and parses each token as one hex byte, so
		/// tokens 0A and FF give {10, 255}. Empty input returns an empty array. A bad token such as
		/// 1G, or one too large such as 100, is logged with its index and leaves 0 in its slot.
		/// </summary>
		public static byte[] ParseHex(string text)
		{
			string[] array = text.Split(EncodedStrings.DecodeString(20798).ToCharArray());
			bool flag = array.Length == 0 || (array.Length == 1 && array[0].Length == 0);
			byte[] result;
			if (flag)
			{
				result = new byte[0];
			}
			else
			{
				byte[] array2 = new byte[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					try
					{
						array2[i] = byte.Parse(array[i], NumberStyles.HexNumber);
					}
					catch (Exception exception)
					{
						Logger2.Log(exception);
						Logger2.Log(string.Format(EncodedStrings.DecodeString(82202), new object[]
						{
							array[i],
							i,
							text
						}));
					}
				}
				result = array2;
			}
			return result;
		}
		/// <summary>
		/// Copies count bytes from offset and formats them with BitConverter, giving dash-separated
		/// uppercase pairs such as 0A-FF.
		/// </summary>
		public static string ToHexString(IList<byte> bytes, int offset, int count)
		{
			byte[] buffer = new byte[count];
			for (int i = 0; i < count; i++)
			{
				buffer[i] = bytes[offset + i];
			}
			return BitConverter.ToString(buffer);
		}
		public static string ToHexString(IList<byte> bytes)
		{
			return HexConverter.ToHexString(bytes, 0, bytes.Count);
		}
	}
}
