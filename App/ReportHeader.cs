/*
 * Builds a header report from a PacketHeader3 and the local clock. Fields that depend on packet
 * Length stay null when the packet is too short. Describe writes one semicolon-ended line per
 * field.
 */
using System;
using System.Linq;

namespace App {
	public struct ReportHeader {
		public string Length;
		public string Identifier;
		public string Total;
		public string PageNumber;
		public string Revision;
		public string Timestamp;
		public string Locked;
		public string Hidden;
		public string Checksum;
		public ushort? ExtraCode;
		public string Note;
		
		public ReportHeader(PacketHeader3 srt) {
			int serial = srt.Offset;
			// Length is the span between Offset and Limit: Limit 300 and Offset 100 give "200".
			int pid = srt.Limit - serial;
			
			Identifier = $"{srt.Port}";
			Length = $"{pid}";
			Total = $"{srt.Sequence}";
			PageNumber = $"{srt.Version + 1}"; // Add 1 so it starts from 1, instead of from 0
			Revision = $"{srt.Area}";
			
			Locked = null;
			Hidden = null;
			Checksum = null;
			ExtraCode = null;
			
			// The time comes from the local clock when the header is built, not from the packet.
			// Only the month is zero-padded, so a minute of 5 prints as "5".
			var now = DateTime.Now;
			Timestamp = $"{now.Day}.{now.Month.ToString("00")}.{now.Year} {now.Hour}:{now.Minute}:{now.Second}.{now.Millisecond}";
			
			// ExtraCode is set only when Length is exactly 0xA4. At that length the block below
			// also runs, since 0xA4 is above 0x78.
			if (srt.Length == 0xA4)
			{
				ExtraCode = srt.ExtendedMask;
			}
			
			if (srt.Length > 0x78)
			{
				ushort protocol = srt.ProtocolFlags;
				
				// Bit 1 drives Locked and bit 0 drives Hidden: ProtocolFlags 0b10 gives Locked "1"
				// and Hidden "0".
				int tcpActive = ((protocol & 0b10) == 0b10) ? 1 : 0;
				Locked = $"{tcpActive}";
				
				int usesTcpOnly = ((protocol & 0b01) == 0b01) ? 1 : 0;
				Hidden = $"{usesTcpOnly}";
				
				Checksum = $"{srt.EntryMask}";

			}
			
			Note = $"{srt.Options}";
		}
		
		public string Describe() {
			string total = "# Serial Server information file v";
			total += EncodedStrings.DecodeString(53991) + Length + ";" + "\n";
			total += EncodedStrings.DecodeString(54002) + Identifier + ";" + "\n";
			total += EncodedStrings.DecodeString(54015) + Total + ";" + "\n";
			total += EncodedStrings.DecodeString(54032) + PageNumber + ";" + "\n";
			total += EncodedStrings.DecodeString(54051) + Revision + ";" + "\n";
			total += EncodedStrings.DecodeString(54068) + Timestamp + ";" + "\n";
			// Locked, Hidden and Checksum stay null for short packets and print as empty text
			// before the ";".
			total += EncodedStrings.DecodeString(54091) + Locked + ";" + "\n";
			total += EncodedStrings.DecodeString(54114) + Hidden + ";" + "\n";
			total += EncodedStrings.DecodeString(54135) + Checksum + ";" + "\n";
			// The ExtraCode line has no label, only the number and ";".
			if (ExtraCode.HasValue) {
				total += $"{ExtraCode};" + "\n";
			}
			total += EncodedStrings.DecodeString(54197) + Note + ";" + "\n";
			return total;
		}
	}
}
