/*
 * Copies origin, reading, option and value fields of a PacketHeader3 into strings, which Describe
 * prints as labelled, semicolon-ended lines.
 */
using System;

namespace App {
	public struct DeviceState2 {
		public string Name;
		public string Address;
		public string SampleDetails;
		public string Mode;
		public string Enabled;
		public string Priority;
		public string DataType;
		public string Value;
		public string Delta;
		
		public DeviceState2(PacketHeader3 srt) {
			Name = $"{srt.Origin.ToText()}";
			// Only the first three Parts are used, so Origin.Parts needs at least three elements.
			Address = $"{srt.Origin.Parts[0]}.{srt.Origin.Parts[1]}.{srt.Origin.Parts[2]}";
			
			// Readings are read only when Length is above 0x5c. A null SampleDetails joins into
			// Describe as empty text, so that line prints as "GATEWAY;;".
			if (srt.Length > 0x5c) {
				var readings = srt.Readings.ToMeasurementSet();
				// Reading3, Reading2 and Reading1 are written first in reverse order, then
				// Reading4 to Reading7 in order.
				SampleDetails = $"{readings.Reading3}.{readings.Reading2}.{readings.Reading1}.{readings.Reading4}.{readings.Reading5}.{readings.Reading6}.{readings.Reading7}";
			} else {
				SampleDetails = null;
			}
			Mode = $"{srt.LinkActive}";

			// Only the lowest bit of Options counts: Options 0b110 gives "0".
			int tempDhcpActive = ((srt.Options & 0b1) == 0x01) ? 1 : 0;
			Enabled = $"{tempDhcpActive}";
			
			Priority = $"{srt.LinkRoute}";
			DataType = $"{srt.TypeCode}";
			if ((GARDEZO.Core.Variable.IecDataType)srt.TypeCode == GARDEZO.Core.Variable.IecDataType.UDInt32 ||
			    (GARDEZO.Core.Variable.IecDataType)srt.TypeCode == GARDEZO.Core.Variable.IecDataType.DWord32) {
				Value = $"{srt.TypedValue}";
			} else {
				Value = $"{srt.TypedValue}";
			}
			
			// A plain difference, which can be negative: Sequence 10 and Timestamp 4 give "6".
			Delta = $"{srt.Sequence - srt.Timestamp}";
		}
		
		public string Describe() {
			string total =
				EncodedStrings.DecodeString(54340)
				+ "ECUIP;" + Name + ";\n"
				+ "SUBNETMASK;" + Address + ";\n"
				+ "GATEWAY;" + SampleDetails + ";\n"
				+ "ETHERNETACTIVE;" + Mode + ";\n"
				+ "DHCPACTIVE;" + Enabled + ";\n"
				+ "ETHERNETCR;" + Priority + ";\n"
				+ "ETHERNETVLANTAG;" + DataType + ";\n"
				+ "ETHERNETCPR;" + Value + ";\n"
				+ "OFFSET_DEFAULTMASTER;" + Delta + ";\n";
			return total;
		}
	}
}
