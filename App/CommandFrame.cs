/*
 * Builds the wire bytes of a command frame: type byte 67, the 16-bit command high byte first, a
 * one-byte data length, the data, optional zero padding to a multiple of four, then two checksum
 * bytes. Checksum builds the frame again and reads those last two bytes back.
 */
using GARDEZO.Core.Transport.Mboot.Protocol;

using GARDEZO.Core.Common.Logger;

namespace App
{
	public class CommandFrame : ICommandFrame, IBaseFrame
	{
		private const byte FrameType = 67;

		private readonly bool m_padded;

		private readonly ILogger m_logger;

		private readonly ushort m_command;

		private readonly byte[] m_data;

		public CommandFrame(ushort command, byte[] data, bool padded, ILogger logger)
		{
			m_padded = padded;
			m_command = command;
			m_data = data;
			m_logger = logger;
		}

		public byte[] GetFrameAsByteArray()
		{
			uint num = 0u;
			// Only the low byte of Data.Length is used, both as the length field and as the count
			// of bytes copied, so 300 bytes would count as 44. Null data counts as zero bytes.
			byte b = (byte)((Data != null) ? Data.Length : 0);
			// Padding adds zero bytes until the data length is a multiple of four. For example,
			// 5 data bytes give 4+5+3+2 = 14 bytes.
			byte[] array = (m_padded ? new byte[4 + b + (4 - b % 4) % 4 + 2] : new byte[4 + b + 2]);
			array[num++] = Type;
			array[num++] = (byte)(Command >> 8);
			array[num++] = (byte)Command;
			array[num++] = b;
			for (int i = 0; i < b; i++)
			{
				array[num++] = Data[i];
			}

			if (m_padded)
			{
				for (int j = 0; j < (4 - b % 4) % 4; j++)
				{
					array[num++] = 0;
				}
			}

			// The checksum covers every byte before the last two. If computing it throws, the
			// message is logged at debug level and the two checksum bytes stay zero.
			try
			{
				byte[] array2 = EndianBitConverter.GetBytes(Checksums.Calculate(array, (uint)(array.Length - 2)), false);
				for (int k = 0; k < array2.Length; k++)
				{
					array[num++] = array2[k];
				}
			}
			catch (System.Exception ex)
			{
				m_logger.Debug(ex.Message);
			}

			return array;
		}

		public byte Type => 67;

		public ushort Command => m_command;

		public byte[] Data => m_data;

		public uint Checksum
		{
			get
			{
				int num = 0;
				byte[] frameAsByteArray = GetFrameAsByteArray();
				// Reads the trailing bytes high first; for example, 0x12 then 0x34 give 0x1234.
				return (ushort)(num + ((ushort)(frameAsByteArray[frameAsByteArray.Length - 2] << 8) + frameAsByteArray[frameAsByteArray.Length - 1]));
			}
		}
	}
}
