/*
 * Read-write view of a 12-byte parameter block that starts at offset inside a shared payload. Each
 * property reads or writes its field in place through EndianBitConverter, passing the isEncoded
 * flag, so setters change the caller's buffer directly. Nothing here recomputes a checksum. The
 * layout is input select at 0, output select at 1, Td2 at 2–3, MaxLimit at 4–7 and MinLimit at
 * 8–11.
 */
using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
	public class SsmFunction : ProtocolMessageBase, ISSM
	{
		internal SsmFunction(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		/// <summary>
		/// Equals the end of the last field: MinLimit starts at offset+8 and is 4 bytes long, so it
		/// ends at offset+12.
		/// </summary>
		internal const int Size = 12;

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

		public byte OutputSelect
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, this.offset + 1, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, this.offset + 1, value, isEncoded);
			}
		}

		public ushort Td2
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, this.offset + 2, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, this.offset + 2, value, isEncoded);
			}
		}

		public uint MaxLimit
		{
			get
			{
				return EndianBitConverter.ReadUInt32(payload, this.offset + 4, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt32(payload, this.offset + 4, value, isEncoded);
			}
		}

		public uint MinLimit
		{
			get
			{
				return EndianBitConverter.ReadUInt32(payload, this.offset + 8, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt32(payload, this.offset + 8, value, isEncoded);
			}
		}
	}
}
