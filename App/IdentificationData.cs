/*
 * Reads and writes a 128-byte identification record inside a protocol payload, with each property
 * mapped to a fixed offset. Codes and text fields fill bytes 0 to 63, and a 64-byte extra-data
 * block fills bytes 64 to 127. Numeric fields pass the base isEncoded flag through, while text
 * fields are written with false in its place.
 */
using GARDEZO.Core.Common.Identification;

namespace App
{
	public class IdentificationData : ProtocolMessageBase, IIdentificationStructure
	{
		internal IdentificationData(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		private const int StructureSize=128;

		public ushort PropertiesType
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset, value, isEncoded); }
		}

		public ushort DeviceType
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+2, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+2, value, isEncoded); }
		}

		public string SerialNumber
		{
			// The serial number spans bytes 4 to 23; TestDate follows at 24 and the 20-byte code
			// field at 32, so the text fields run to byte 51.
			get { return EndianBitConverter.ReadCString(payload, offset+4, 20); }
			set { EndianBitConverter.WriteString(payload, offset+4, value, 20, false); }
		}

		public string TestDate
		{
			get { return EndianBitConverter.ReadCString(payload, offset+24, 8); }
			set { EndianBitConverter.WriteString(payload, offset+24, value, 8, false); }
		}

		public string WelvoviaCode
		{
			get { return EndianBitConverter.ReadCString(payload, offset+32, 20); }
			set { EndianBitConverter.WriteString(payload, offset+32, value, 20, false); }
		}

		public ushort CC_id
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+52, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+52, value, isEncoded); }
		}

		public ushort VB_id
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+54, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+54, value, isEncoded); }
		}
		
		public ushort VS_id
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+56, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+56, value, isEncoded); }
		}
		
		public byte VB_rev
		{
			get { return EndianBitConverter.ReadByte(payload, offset+58, isEncoded); }
			set { EndianBitConverter.WriteByte(payload, offset+58, value, isEncoded); }
		}
		
		public byte VS_rev
		{
			get { return EndianBitConverter.ReadByte(payload, offset+59, isEncoded); }
			set { EndianBitConverter.WriteByte(payload, offset+59, value, isEncoded); }
		}
		
		public ushort ExtraDataRev
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+60, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+60, value, isEncoded); }
		}
		
		/// <summary>
		/// Only stored and read here; nothing in this class computes or compares it.
		/// </summary>
		public ushort CheckSum
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+62, isEncoded); }
			set { EndianBitConverter.WriteUInt16(payload, offset+62, value, isEncoded); }
		}

		/// <summary>
		/// The extra block is used only when the payload holds the full 128 bytes from offset; with
		/// offset 10, a payload shorter than 138 bytes makes the getter return null.
		/// </summary>
		public byte[] ExtraData
		{
			get 
			{ 
				if (payload.Length < offset + StructureSize)
				{
					return null;
				}
				// The getter returns a new 64-byte copy, so changing the returned array leaves the
				// payload untouched.
				byte[] dst = new byte[64];
				System.Array.Copy(payload, offset+64, dst, 0, 64);
				return dst; 
				
			}
			set 
			{
				// A payload that is too short makes the setter do nothing, without raising an
				// error.
				if (payload.Length < offset + StructureSize)
				{
					return;
				}
				// At most 64 bytes are copied; a shorter array overwrites only its own length and
				// leaves the rest of the block as it was.
				int length = value.Length;
				if (length > 64)
				{
					length = 64;
				}
				System.Array.Copy(value, 0, payload, offset+64, length); 
			
			}
		}
	}
}
