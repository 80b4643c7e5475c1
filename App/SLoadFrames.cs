/*
 * Encodes and decodes S-record lines and pulls a list of byte values out of text made of such
 * lines. BuildFrame packs type, big-endian address and data with a one's-complement checksum,
 * while ParseFrame and ParseDataRecord read hex text back once IsChecksumValid has checked it.
 * ExtractData uses ReadBlock to gather data between marker records, then searches it for a line of
 * comma-separated numbers. Parse methods return 0 on success, and 1, 2 or 3 for a bad start, bad
 * checksum or unknown type.
 */
using System;
using System.IO;
using System.Text;
using GARDEZO.Core.Transport.SLoad;

namespace App
{
	public class SLoadFrames
	{
		public const short MaxFrameLength = 515;


		public static byte[] BuildFrame(byte recordType,
			uint                                                     address,
			byte[]                                                   data)
		{
			var frame = new byte[MaxFrameLength];
			var checksum = (byte) 0x00;

			frame[0] = (byte) 'S';
			short w;
			// w is where data starts: after 'S', type, count and an address of 2, 3 or 4 bytes,
			// most significant first; any other type yields an empty array.
			switch ((char) recordType)
			{
				case '0':
				case '1':
				case '5':
				case '9':
					frame[1] = recordType;
					frame[2] = (byte) (data.Length + 2 + 1);
					frame[4] = (byte) address;
					frame[3] = (byte) (address >> 8);
					w = 5;
					break;

				case '2':
				case '8':
					frame[1] = recordType;
					frame[2] = (byte) (data.Length + 3 + 1);
					frame[5] = (byte) address;
					frame[4] = (byte) (address >> 8);
					frame[3] = (byte) (address >> 16);
					w = 6;
					break;

				case '3':
				case '7':
					frame[1] = recordType;
					frame[2] = (byte) (data.Length + 4 + 1);
					frame[6] = (byte) address;
					frame[5] = (byte) (address >> 8);
					frame[4] = (byte) (address >> 16);
					frame[3] = (byte) (address >> 24);
					w = 7;
					break;

				default:

					return new byte[0];
			}

			for (var i = 0; i < data.Length; i++)
			{
				frame[w + i] = data[i];
			}

			// Summing frame[2] bytes from index 2 covers count, address and data but not the
			// checksum slot. Example: type '1', address 0x1234, data {0xAB} gives count 4, sum
			// 0xF5 and checksum 0x0A.
			for (var i = 0; i < frame[2]; i++)
			{
				checksum += frame[2 + i];
			}

			frame[w + data.Length] = (byte) (checksum ^ 0xFF);

			var result = new byte[w + data.Length + 1];
			Buffer.BlockCopy(frame, 0, result, 0,
				result.Length);

			return result;
		}

		/// <summary>
		/// Produces the BuildFrame layout: count still includes the checksum after the address
		/// bytes are subtracted, so the loop decodes the checksum as the frame's last byte.
		/// </summary>
		public static short ParseFrame(string record,
			out byte[]                                         frame)
		{
			var buffer = new byte[MaxFrameLength];

			frame = null;

			if (string.IsNullOrEmpty(record) || record[0] != 'S')
			{
				return 0x1;
			}

			if (!IsChecksumValid(record))
			{
				return 0x2;
			}

			buffer[0] = (byte) record[0];
			buffer[1] = (byte) record[1];

			var count = ParseHexByte(record, 2);
			buffer[2] = count;

			int w, x;
			switch (record[1])
			{
				case '0':
				case '1':
				case '5':
				case '9':
					buffer[3] = ParseHexByte(record, 4);
					buffer[4] = ParseHexByte(record, 6);
					count -= 2;
					w = 5;
					x = 8;
					break;

				case '2':
				case '8':
					buffer[3] = ParseHexByte(record, 4);
					buffer[4] = ParseHexByte(record, 6);
					buffer[5] = ParseHexByte(record, 8);
					count -= 3;
					w = 6;
					x = 10;
					break;

				case '3':
				case '7':
					buffer[3] = ParseHexByte(record, 4);
					buffer[4] = ParseHexByte(record, 6);
					buffer[5] = ParseHexByte(record, 8);
					buffer[6] = ParseHexByte(record, 10);
					count -= 4;
					w = 7;
					x = 12;
					break;

				default:

					return 0x3;
			}

			while (count > 0)
			{
				buffer[w++] = ParseHexByte(record, x);
				x += 2;
				count--;
			}

			frame = new byte[w];
			Buffer.BlockCopy(buffer, 0, frame, 0,
				frame.Length);

			return 0x0;
		}


		/// <summary>
		/// Keeps only the bytes after the address, checksum included: "S1041234AB0A" yields {0xAB,
		/// 0x0A}. w is the text offset of the first data pair.
		/// </summary>
		public static short ParseDataRecord(string record,
			out byte[]                                         data)
		{
			var buffer = new byte[MaxFrameLength];

			data = null;

			if (string.IsNullOrEmpty(record) || record[0] != 'S')
			{
				return 0x1;
			}

			if (!IsChecksumValid(record))
			{
				return 0x2;
			}

			byte count;
			int w;
			switch (record[1])
			{
				case '0':
				case '1':
				case '5':
				case '9':
					count = ParseHexByte(record, 2);
					count -= 2;
					w = 8;
					break;

				case '2':
				case '8':
					count = ParseHexByte(record, 2);
					count -= 3;
					w = 10;
					break;

				case '3':
				case '7':
					count = ParseHexByte(record, 2);
					count -= 4;
					w = 12;
					break;

				default:

					return 0x3;
			}

			var i = 0;
			while (count > 0)
			{
				buffer[i++] = ParseHexByte(record, w);
				w += 2;
				count--;
			}

			data = new byte[i];
			Buffer.BlockCopy(buffer, 0, data, 0,
				data.Length);

			return 0x0;
		}


		static byte ParseHexByte(string text,
			int                                              index)
		{
			// Convert throws on non-hex text, so callers read only positions IsChecksumValid has
			// checked.
			return (byte) Convert.ToInt16(text.Substring(index, 2), 16);
		}

		/// <summary>
		/// Requires a hex count covering at least address and checksum, that many hex pairs, and a
		/// low byte of 0xFF for count plus those bytes; unknown types are measured with a 2-byte
		/// address and rejected by the caller.
		/// </summary>
		static bool IsChecksumValid(string record)
		{
			if (record.Length < 4 || !IsHexByte(record, 2))
			{
				return false;
			}

			var count = ParseHexByte(record, 2);

			int addressLength;
			switch (record[1])
			{
				case '2':
				case '8':
					addressLength = 3;
					break;

				case '3':
				case '7':
					addressLength = 4;
					break;

				default:
					addressLength = 2;
					break;
			}

			if (count < addressLength + 1 || record.Length < 4 + count * 2)
			{
				return false;
			}

			var sum = (int) count;
			for (var i = 0; i < count; i++)
			{
				var index = 4 + i * 2;
				if (!IsHexByte(record, index))
				{
					return false;
				}

				sum += ParseHexByte(record, index);
			}

			return (byte) sum == 0xFF;
		}

		private static bool IsHexByte(string text,
			int                                              index)
		{
			return index >= 0 && index + 2 <= text.Length &&
				Uri.IsHexDigit(text[index]) && Uri.IsHexDigit(text[index + 1]);
		}

		public static byte ExtractData(byte[]  data,
			out                                                byte[] result)
		{
			// Incrementing the enum visits every value from Block.Start below 8205, but only the
			// four start blocks are read.
			for (var block = Block.Start; (int) block < 8205; block++)
			{
				switch (block)
				{
					case Block.StartFirmware:
					case Block.StartApplication:
					case Block.StartOption:
					case Block.StartText:
						break;

					default:
						continue;
				}

				byte[] blockData;
				if (ReadBlock(data, out blockData, 65535, block) == 0x1)
				{
					continue;
				}

				var text = Encoding.UTF8.GetString(blockData, 0, blockData.Length);

				if (!text.Contains(EncodedStrings.DecodeString(32189)))
				{
					continue;
				}

				foreach (var line in text.Split('\r', '\n'))
				{
					if (!line.StartsWith(EncodedStrings.DecodeString(32189)))
					{
						continue;
					}

					// Splitting on backslash and double quote takes the first quoted text: a
					// quoted "1,2,3" gives result {1, 2, 3}; byte.Parse throws on a piece outside
					// 0 to 255.
					var z = line.Split('\\', '"');
					if (z.Length > 0x1 && !string.IsNullOrEmpty(z[0x1]))
					{
						var aa = z[0x1].Split(',');

						result = new byte[aa.Length];

						for (var ab = 0; ab < aa.Length; ab++)
						{
							result[ab] = byte.Parse(aa[ab]);
						}

						return 0x0;
					}
				}
			}

			result = null;

			return 0x1;
		}

		/// <summary>
		/// A record keyed equal to block opens the block and one keyed block + 1 closes it; data
		/// records between them are appended. Returns 0 if any record was collected, otherwise 1.
		/// </summary>
		private static short ReadBlock(byte[]  data,
			out                                                byte[] blockData,
			ushort                                             maxLength,
			Block                                              block)
		{
			ushort length = 0;
			var inBlock = false;
			var found = false;

			blockData = null;

			using (var stream = new MemoryStream(data))
			{
				using (var reader = new StreamReader(stream))
				{
					while (!reader.EndOfStream)
					{
						var line = reader.ReadLine();

						if (string.IsNullOrEmpty(line))
						{
							continue;
						}

						var key = GetRecordKey(line);

						if (key == 0)
						{
							continue;
						}

						// A type digit 1 to 9 gives a key of at least 0x1000000, so only S0 lines
						// get past here as markers or data.
						if (key >= 0x1000000)
						{
							continue;
						}

						if (key == (uint) block)
						{
							inBlock = true;
							continue;
						}

						if ((int) key == (int) block + 1)
						{
							inBlock = false;
							continue;
						}

						if (!inBlock)
						{
							continue;
						}

						byte[] record;
						if (ParseDataRecord(line, out record) != 0x0)
						{
							continue;
						}

						// Stops once the full records would pass maxLength - 1 bytes; the sum is
						// an int, so it cannot wrap.
						if (length + record.Length > maxLength - 1)
						{
							break;
						}

						// Each accepted record's data, without its checksum byte, is appended to
						// blockData, while length counts the full records.
						byte[] recordData = new byte[record.Length - 1];
						Buffer.BlockCopy(record, 0, recordData, 0, recordData.Length);
						blockData = blockData == null ? recordData : EndianBitConverter.ConcatBytes(blockData, recordData);

						length += (ushort) record.Length;

						found = true;
					}
				}
			}

			return (short) (found ? 0x0 : 0x1);
		}

		/// <summary>
		/// A non-zero type digit times 256 cubed is the key, e.g. "S1..." gives 0x1000000; for S0
		/// the key is the 16-bit address in characters 4 to 7, so "S0051000..." gives 0x1000.
		/// </summary>
		private static uint GetRecordKey(string line)
		{
			if (line.Length < 2 || line[0] == '\0')
			{
				return 0;
			}

			var type = (uint) (line[1] - '0');
			type *= 256;
			type *= 256;
			type *= 256;

			if (type > 0)
			{
				return type;
			}

			if (!IsHexByte(line, 4) || !IsHexByte(line, 6))
			{
				return 0;
			}

			ushort address = ParseHexByte(line, 4);
			address *= 256;
			address += ParseHexByte(line, 6);

			return type + address;
		}
	}
}
