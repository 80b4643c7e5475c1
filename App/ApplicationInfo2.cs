/*
 * Exposes a 180-byte application record inside a byte payload as read-only properties. Each
 * property decodes its field from the payload at a fixed offset on every access, and numeric reads
 * pass through the isEncoded flag from ProtocolMessageBase.
 */
using GARDEZO.Core.Common.Identification;

namespace App
{
	public class ApplicationInfo2 : ProtocolMessageBase, IApplicationInfoStructure
	{
		internal ApplicationInfo2(byte[] payload, int offset = 0, bool isEncoded = false)
			: base(payload, offset, isEncoded)
		{
		}

		/// <summary>
		/// Fields end at 180: the comment text spans bytes 60 to 179 of the record.
		/// </summary>
		private const int StructureSize=180;

		public string Name
		{
			get { return EndianBitConverter.ReadCString(payload, offset, 12); }
		}

		public ushort Type
		{
			// Type starts at byte 13, while the 12-byte name occupies bytes 0 to 11, so no
			// property reads byte 12.
			get { return EndianBitConverter.ReadUInt16(payload, offset+13, isEncoded); }
		}

		public string Id
		{
			get { return EndianBitConverter.ReadCString(payload, offset+15, 8); }
		}

		public ushort Parameter_Revision
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+23, isEncoded); }
		}

		public ushort Application_Revision
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+25, isEncoded); }
		}
		
		public ushort FwVars_Version
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+27, isEncoded); }
		}
		
		public byte FwVars_Revision
		{
			get { return EndianBitConverter.ReadByte(payload, offset+29, isEncoded); }
		}
		
		public ushort FU_FB_Library
		{
			get { return EndianBitConverter.ReadUInt16(payload, offset+30, isEncoded); }
		}
		
		public string Author_String
		{
			get { return EndianBitConverter.ReadCString(payload, offset+32, 20); }
		}

		public string Date
		{
			get { return EndianBitConverter.ReadCString(payload, offset+52, 8); }
		}

		public string Comment_String
		{
			// The length test uses the whole payload whatever the offset, so a payload of 60 bytes
			// or fewer yields null instead of text.
			get { return payload.Length <= 60 ? null : EndianBitConverter.ReadCString(payload, offset+60, 120); }
		}

	}
}
