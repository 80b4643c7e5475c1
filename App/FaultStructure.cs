/*
 * Decodes a 63-byte fault record from a protocol payload and turns its fault type and subcode bits
 * into module, safety-function and error-source details. Plain fields are read and written in
 * place at fixed offsets, and the time, data-event and date parts are wrapped in new record
 * objects. The derived properties all rest on three flags: IsVseFault and IsDiagnosticFault from
 * Ftype, and IsSystemSubcode from Subcode. The text properties map a decoded code to a group
 * number and look that number up in an embedded language table.
 */
using System;
using System.IO;
using System.Reflection;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Platform.Data.DataTable;

namespace App
{
	public class FaultStructure : ProtocolMessageBase, IFaultStructure
	{
		internal FaultStructure(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		/// <summary>
		/// Values 1 to 15 of the low seven bits of FaultSubcode, as used by VseSafetyFunction.
		/// </summary>
		internal enum SafetyFunctionCode : int
		{
			SafetyFunction1 = 1,
			SafetyFunction2 = 2,
			SafetyFunction3 = 3,
			SafetyFunction4 = 4,
			SafetyFunction5 = 5,
			SafetyFunction6 = 6,
			SafetyFunction7 = 7,
			SafetyFunction8 = 8,
			SafetyFunction9 = 9,
			SafetyFunction10 = 10,
			SafetyFunction11 = 11,
			SafetyFunction12 = 12,
			SafetyFunction13 = 13,
			SafetyFunction14 = 14,
			SafetyFunction15 = 15
		}

		/// <summary>
		/// Group numbers searched in the v_errors table; VseSafetyFunction uses fifteen of them and
		/// VseErrorSourceTxt uses twelve.
		/// </summary>
		internal enum SafetyFunctionTextId : int
		{
			TextId1749 = 1749,
			TextId1750 = 1750,
			TextId1751 = 1751,
			TextId1752 = 1752,
			TextId1756 = 1756,
			TextId1755 = 1755,
			TextId1793 = 1793,
			TextId1794 = 1794,
			TextId1795 = 1795,
			TextId1760 = 1760,
			TextId1796 = 1796,
			TextId1797 = 1797,
			TextId1758 = 1758,
			TextId1757 = 1757,
			TextId1759 = 1759,
			TextId1753 = 1753,
			TextId1754 = 1754
		}

		private const string LanguageResourceName = "GARDEZO.Device.NXBase.Drive.Data.languages.vdb";

		/// <summary>
		/// Layout: codes at bytes 0 to 3, text at 4 to 17, time at 18 to 27, data event at 28 to 45
		/// and date at 46 to 55. SpecialDataType takes 56 to 57, DeviceNumber 58, SpecialCode 59 to
		/// 60 and Subcode 61 to 62, ending at 63.
		/// </summary>
		private const int StructureSize = 63;

		public byte Fcode
		{
			get
			{
				// Setters write into the same payload the getters read, so a written value shows
				// in every later read through this structure.
				return EndianBitConverter.ReadByte(payload, offset, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, offset, value, isEncoded);
			}
		}

		public byte Fclass
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset + 1, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, offset + 1, value, isEncoded);
			}
		}

		public byte Ftype
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset + 2, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, offset + 2, value, isEncoded);
			}
		}

		public byte Fcounter
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset + 3, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, offset + 3, value, isEncoded);
			}
		}

		public string FaultText
		{
			get
			{
				// Text occupies 14 bytes; unlike the numeric setters, the string write passes
				// false in place of isEncoded.
				return EndianBitConverter.ReadCString(payload, offset + 4, 14);
			}
			set
			{
				EndianBitConverter.WriteString(payload, offset + 4, value, 14, false);
			}
		}

		public IFaultStructureTime Time
		{
			get
			{
				// Each access builds a new wrapper at offset 18; the next record starts at 28, so
				// this part spans ten bytes.
				return new FaultTimeRecord(payload, offset + 18, isEncoded);
			}
		}

		public IFaultStructureDataEvent FaultDataEvent
		{
			get
			{
				return new FaultDataEventRecord(payload, offset + 28, isEncoded);
			}
		}

		public IFaultStructureDate FaultDate
		{
			get
			{
				return new FaultDateRecord(payload, offset + 46, isEncoded);
			}
		}

		public ushort SpecialDataType
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, offset + 56, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, offset + 56, value, isEncoded);
			}
		}

		public byte DeviceNumber
		{
			get
			{
				return EndianBitConverter.ReadByte(payload, offset + 58, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteByte(payload, offset + 58, value, isEncoded);
			}
		}

		public ushort SpecialCode
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, offset + 59, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, offset + 59, value, isEncoded);
			}
		}

		public ushort Subcode
		{
			get
			{
				return EndianBitConverter.ReadUInt16(payload, offset + 61, isEncoded);
			}
			set
			{
				EndianBitConverter.WriteUInt16(payload, offset + 61, value, isEncoded);
			}
		}

		/// <summary>
		/// Returns 0 when IsVseFault and IsSystemSubcode are both set, and also when the record is
		/// neither kind. Otherwise it returns the high byte of Subcode; for example, 0x0537 gives
		/// 5.
		/// </summary>
		public byte FaultSubcode
		{
			get
			{
				// IsVseFault is checked first, so when Ftype has both 0x80 and 0x20 set, the
				// system-subcode rule still applies.
				if (IsVseFault)
				{
					if (IsSystemSubcode)
					{
						return 0;
					}
					return (byte)(Subcode >> 8);
				}
				if (IsDiagnosticFault)
				{
					return (byte)(Subcode >> 8);
				}
				return 0;
			}
		}

		/// <summary>
		/// Bits 4 to 7 of Subcode's low byte, under the same conditions as FaultSubcode; Subcode
		/// 0x0537 gives 3.
		/// </summary>
		public byte Module
		{
			get
			{
				if (IsVseFault)
				{
					if (IsSystemSubcode)
					{
						return 0;
					}
					return (byte)((Subcode & 0xFF) >> 4);
				}
				if (IsDiagnosticFault)
				{
					return (byte)((Subcode & 0xFF) >> 4);
				}
				return 0;
			}
		}

		/// <summary>
		/// Low four bits of Subcode, under the same conditions; Subcode 0x0537 gives 7.
		/// </summary>
		public byte Submodule
		{
			get
			{
				if (IsVseFault)
				{
					if (IsSystemSubcode)
					{
						return 0;
					}
					return (byte)(Subcode & 0xF);
				}
				if (IsDiagnosticFault)
				{
					return (byte)(Subcode & 0xF);
				}
				return 0;
			}
		}

		/// <summary>
		/// True only when Ftype bit 0x80 and Subcode bit 0x8000 are both set;
		/// VseSafetyFunctionFault covers the same Ftype bit with the Subcode bit clear.
		/// </summary>
		public bool VseSystemFault
		{
			get
			{
				if (IsVseFault && IsSystemSubcode)
				{
					return true;
				}
				return false;
			}
		}

		public bool VseSafetyFunctionFault
		{
			get
			{
				if (IsVseFault && !IsSystemSubcode)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Opens the embedded language resource on every call and takes the v_errors table. It
		/// returns the C_DEC text of the first row whose C_GRP equals textId, or an empty string
		/// when no row matches.
		/// </summary>
		internal string LoadSafetyFunctionText(SafetyFunctionTextId textId)
		{

		    Stream stream = null;
			string result = "";
			try
			{
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GARDEZO.Device.NXBase.Drive.Data.languages.vdb");
				IDataTable errorTable = new TableFile(stream)["v_errors"];
				if (errorTable.Rows.Count > 0)
				{
					foreach (IDataTableRow row in errorTable.Rows)
					{
						// C_GRP is parsed as a 16-bit integer; a value that does not parse throws,
						// which ends the whole scan and yields an empty string through the catch.
						if (short.Parse(row["C_GRP"].ToString()) == (int)textId)
						{
							result = row["C_DEC"].ToString();
							break;
						}
					}
				}
            }
			catch (Exception)
			{
				// Any failure, such as a missing resource or an unreadable table, gives an empty
				// string rather than an exception.
				result = "";
			}
			finally
			{
				if (stream != null)
				{
					// Closing in finally releases the resource stream on both the success and the
					// failure path.
					stream.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Maps codes 1 to 15 from the low seven bits of FaultSubcode to a v_errors group and loads
		/// its text. Code 0 gives an empty string, and so does every system-subcode fault with
		/// IsVseFault set, because FaultSubcode is 0 there.
		/// </summary>
		public string VseSafetyFunction
		{
			get
			{
				string text = "";
				int textId = 0;
				// Masking with 0x7F drops the top bit, so FaultSubcode 0x83 is treated as code 3
				// and looks up group 1751.
				byte code = (byte)(FaultSubcode & 0x7F);
				if (code > 0)
				{

					switch ((SafetyFunctionCode)code)
					{
						case SafetyFunctionCode.SafetyFunction1:

							textId = 1749;
							break;
						case SafetyFunctionCode.SafetyFunction2:
							textId = 1750;
							break;
						case SafetyFunctionCode.SafetyFunction3:
							textId = 1751;
							break;
						case SafetyFunctionCode.SafetyFunction4:
							textId = 1752;
							break;
						case SafetyFunctionCode.SafetyFunction5:
							textId = 1756;
							break;
						case SafetyFunctionCode.SafetyFunction6:
							textId = 1793;
							break;
						case SafetyFunctionCode.SafetyFunction7:
							textId = 1794;
							break;
						case SafetyFunctionCode.SafetyFunction8:
							textId = 1795;
							break;
						case SafetyFunctionCode.SafetyFunction9:
							textId = 1796;
							break;
						case SafetyFunctionCode.SafetyFunction10:
							textId = 1797;
							break;
						case SafetyFunctionCode.SafetyFunction11:
							textId = 1758;
							break;
						case SafetyFunctionCode.SafetyFunction12:
							textId = 1757;
							break;
						case SafetyFunctionCode.SafetyFunction13:
							textId = 1759;
							break;
						case SafetyFunctionCode.SafetyFunction14:
							textId = 1753;
							break;
						case SafetyFunctionCode.SafetyFunction15:
							textId = 1754;
							break;

					}
					// Codes 16 to 127 match no case and leave textId at 0, so the lookup then
					// searches for group 0.
					text = LoadSafetyFunctionText((SafetyFunctionTextId)textId);
				}
				return text;
			}
		}

		/// <summary>
		/// When IsVseFault and IsSystemSubcode are both set, returns the high byte of Subcode
		/// without its 0x8000 flag bit; Subcode 0x8A21 gives 10. Returns 0 in every other case.
		/// </summary>
		public byte VseErroNumber
		{
			get
			{
				if (IsVseFault)
				{
					if (IsSystemSubcode)
					{
						return (byte)((Subcode >> 8) & 0x7Fu);
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Low byte of Subcode for a system-subcode fault with IsVseFault set, otherwise 0; Subcode
		/// 0x8A21 gives 33.
		/// </summary>
		public byte VseErrorSource
		{
			get
			{
				if (IsVseFault)
				{
					if (IsSystemSubcode)
					{
						return (byte)(Subcode & 0xFF);
					}
				}
				return 0;
			}
		}

		/// <summary>
		/// Performs the same lookup as LoadSafetyFunctionText, but against the v_sources table with
		/// a plain integer group number. It also reopens the resource on each call and returns an
		/// empty string when nothing matches or anything fails.
		/// </summary>
		internal string LoadErrorText(int sourceId)
		{

		    Stream stream = null;
			string result = 	"";
			try
			{
				stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GARDEZO.Device.NXBase.Drive.Data.languages.vdb");
				IDataTable sourceTable = new TableFile(stream)["v_sources"];
				if (sourceTable.Rows.Count > 0)
				{
					
					foreach (IDataTableRow row in sourceTable.Rows)
					{
						if (short.Parse(row["C_GRP"].ToString()) == sourceId)
						{
							result = row["C_DEC"].ToString();
							break;
						}
					}
                   
                }

			}
			catch (Exception)
			{
				result = "";
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// Maps VseErrorSource to text: most sources go to v_sources groups 175 to 207, while
		/// sources 33 to 44 reuse safety-function texts from v_errors. Source 0 and any unlisted
		/// source give an empty string.
		/// </summary>
		public string VseErrorSourceTxt
		{
			get
			{
				string text = "";
				if (VseErrorSource == 0)
				{
					return text;
				}
				// Example: Subcode 0x8A21 on a fault with IsVseFault set gives source 33, which
				// loads group 1749 from v_errors. Sources 241 and 242 share group 206.
				switch (VseErrorSource)
				{
					case 1:
						text = LoadErrorText(175);
						break;
					case 2:
						text = LoadErrorText(176);
						break;
					case 3:
						text = LoadErrorText(177);
						break;
					case 4:
						text = LoadErrorText(178);
						break;
					case 5:
						text = LoadErrorText(179);
						break;
					case 6:
						text = LoadErrorText(180);
						break;
					case 10:
						text = LoadErrorText(181);
						break;
					case 12:
						text = LoadErrorText(182);
						break;
					case 15:
						text = LoadErrorText(183);
						break;
					case 17:
						text = LoadErrorText(184);
						break;
					case 18:
						text = LoadErrorText(185);
						break;
					case 19:
						text = LoadErrorText(186);
						break;
					case 32:
						text = LoadErrorText(187);
						break;
					case 33:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1749);
						break;
					case 34:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1750);
						break;
					case 35:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1751);
						break;
					case 36:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1753);
						break;
					case 37:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1754);
						break;
					case 38:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1752);
						break;
					case 39:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1756);
						break;
					case 40:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1755);
						break;
					case 41:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1760);
						break;
					case 42:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1759);
						break;
					case 43:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1757);
						break;
					case 44:
						text = LoadSafetyFunctionText(SafetyFunctionTextId.TextId1758);
						break;
					case 48:
						text = LoadErrorText(188);
						break;
					case 49:
						text = LoadErrorText(189);
						break;
					case 50:
						text = LoadErrorText(190);
						break;
					case 51:
						text = LoadErrorText(191);
						break;
					case 52:
						text = LoadErrorText(192);
						break;
					case 53:
						text = LoadErrorText(193);
						break;
					case 54:
						text = LoadErrorText(194);
						break;
					case 64:
						text = LoadErrorText(195);
						break;
					case 65:
						text = LoadErrorText(196);
						break;
					case 66:
						text = LoadErrorText(197);
						break;
					case 67:
						text = LoadErrorText(198);
						break;
					case 68:
						text = LoadErrorText(199);
						break;
					case 80:
						text = LoadErrorText(200);
						break;
					case 81:
						text = LoadErrorText(201);
						break;
					case 82:
						text = LoadErrorText(202);
						break;
					case 83:
						text = LoadErrorText(203);
						break;
					case 84:
						text = LoadErrorText(204);
						break;
					case 85:
						text = LoadErrorText(205);
						break;
					case 241:
						text = LoadErrorText(206);
						break;
					case 242:
						text = LoadErrorText(206);
						break;
					case 243:
						text = LoadErrorText(207);
						break;
					default:
						text = "";
						return text;
				}
				return text;
			}
		}

		/// <summary>
		/// Ftype bit 0x80 marks the fault kinds that IsSystemSubcode then splits into two readings.
		/// </summary>
		internal bool IsVseFault
		{
			get
			{
				if ((Ftype & 0x80u) != 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Ftype bit 0x20, which the subcode properties consult only when bit 0x80 is clear.
		/// </summary>
		internal bool IsDiagnosticFault
		{
			get
			{
				if ((Ftype & 0x20u) != 0)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Subcode bit 0x8000 chooses how the 16 bits are read: as error number and source, or as
		/// subcode, module and submodule.
		/// </summary>
		internal bool IsSystemSubcode
		{
			get
			{
				if ((Subcode & 0x8000u) != 0)
				{
					return true;
				}
				return false;
			}
		}
	}
}
