/*
 * Builds the wire bytes of a data frame: type byte 68, block number, 32-bit address high byte
 * first, 16-bit data length high byte first, the data, optional zero padding to a multiple of
 * four, and two checksum bytes. A failed checksum computation leaves those bytes zero and writes
 * its message to the console.
 */
using GARDEZO.Core.Transport.Mboot.Protocol;

namespace App
{
	public class DataFrame : IDataFrame, IBaseFrame
	{
		private const byte FrameType = 68;

		private readonly bool m_padded;

		private readonly uint m_dataAddress;

		private readonly byte[] m_data;

		private readonly byte m_blockNumber;

		public DataFrame(byte blockNumber, uint dataAddress, byte[] data, bool padded)
		{
			m_padded = padded;
			m_blockNumber = blockNumber;
			m_dataAddress = dataAddress;
			m_data = data;
		}

		public byte[] GetFrameAsByteArray()
		{
			uint num = 0u;
			// Data is not checked for null, so a null array throws here. Only the low 16 bits of
			// the length are kept. Example: 3 bytes padded give 8+3+1+2 = 14 bytes.
			ushort num2 = (ushort)Data.Length;
			byte[] array = (m_padded ? new byte[8 + num2 + (4 - num2 % 4) % 4 + 2] : new byte[8 + num2 + 2]);
			array[num++] = Type;
			array[num++] = BlockNumber;
			array[num++] = (byte)(DataAddress >> 24);
			array[num++] = (byte)(DataAddress >> 16);
			array[num++] = (byte)(DataAddress >> 8);
			array[num++] = (byte)DataAddress;
			array[num++] = (byte)(num2 >> 8);
			array[num++] = (byte)num2;
			for (int i = 0; i < num2; i++)
			{
				array[num++] = Data[i];
			}

			if (m_padded)
			{
				for (int j = 0; j < (4 - num2 % 4) % 4; j++)
				{
					array[num++] = 0;
				}
			}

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
				System.Console.WriteLine(ex.Message);
			}
			return array;
		}

		public byte Type => 68;

		public uint DataAddress => m_dataAddress;

		public byte[] Data => m_data;

		public byte BlockNumber => m_blockNumber;

		public uint Checksum
		{
			get
			{
				int num = 0;
				byte[] frameAsByteArray = GetFrameAsByteArray();
				// Each read builds the whole frame again and combines its last two bytes, the
				// first one as the high byte.
				return (ushort)(num + ((ushort)(frameAsByteArray[frameAsByteArray.Length - 2] << 8) + frameAsByteArray[frameAsByteArray.Length - 1]));
			}
		}
	}
}
