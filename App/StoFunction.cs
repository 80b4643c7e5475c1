/*
 * Views a 4-byte block at offset and reads or writes only its first byte, the input selection. The
 * other three bytes are counted in Size but have no property.
 */
using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
	public class StoFunction : ProtocolMessageBase, ISTO
	{
		internal StoFunction(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		internal const int Size = 4;

		internal int BaseOffset
		{
			get
			{
				return this.offset;
			}
		}

		public byte InputSelect
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, this.offset, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, this.offset, value, isEncoded);
			}
		}
	}
}
