using GARDEZO.Core.Safety.Container.Functions;

namespace App
{
	/// <summary>
	/// Read-write view of a 20-byte parameter block at offset in a shared payload, with every field
	/// accessed in place through EndianBitConverter and isEncoded. The layout is InputSelect at 0,
	/// RampSelect at 1, T1 at 4–7, Td1 at 8–9, Td2 at 10–11, MaxLimit at 12–15 and MinLimit at
	/// 16–19. Bytes 2 and 3 are not read or written by any property.
	/// </summary>
	public class SsrFunction : ProtocolMessageBase, ISSR
	{
		internal SsrFunction(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		/// <summary>
		/// Matches the layout: MinLimit begins at offset+16 and its 4 bytes end at offset+20.
		/// </summary>
		internal const int Size = 20;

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

		public byte RampSelect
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

		public uint T1
		{
			get
			{
				// Starts at offset+4 rather than offset+2, skipping the two bytes after
				// RampSelect.
				return EndianBitConverter.ReadUInt32(payload, this.offset + 4, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt32(payload, this.offset + 4, value, isEncoded);
			}
		}

		public ushort Td1
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, this.offset + 8, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, this.offset + 8, value, isEncoded);
			}
		}

		public ushort Td2
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, this.offset + 10, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, this.offset + 10, value, isEncoded);
			}
		}

		public uint MaxLimit
		{
			get
			{
				return EndianBitConverter.ReadUInt32(payload, this.offset + 12, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt32(payload, this.offset + 12, value, isEncoded);
			}
		}

		public uint MinLimit
		{
			get
			{
				return EndianBitConverter.ReadUInt32(payload, this.offset + 16, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt32(payload, this.offset + 16, value, isEncoded);
			}
		}
	}
}
