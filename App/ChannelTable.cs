/*
 * Turns the counter, flag and limit data of a PacketHeader3 into parallel int arrays, with a
 * second extended set that is filled only for long enough packets. The constructor fills every
 * array, and Describe joins them into one string of semicolon-ended "key:number=value" entries.
 * Extended entries always follow the base ones within each key group.
 */
using System;

namespace App {
	public struct ChannelTable {
		public int[] Values;
		public int[] Flags;
		public int[] Limits;
		public bool HasExtended;
		public int[] ExtendedValues;
		public int[] ExtendedFlags;
		public int[] ExtendedLimits;
		
		/// <summary>
		/// Extended arrays are sized from EntryCount but filled over EntryValues.Length, so
		/// these two must agree when HasExtended is true.
		/// </summary>
		public ChannelTable(PacketHeader3 srt) {
			this.Values = new int[srt.Counters.Length];
			this.Flags = new int[srt.Counters.Length];
			this.Limits = new int[srt.Counters.Length];
			
			this.ExtendedValues = new int[srt.EntryCount];
			this.ExtendedFlags = new int[srt.EntryCount];
			this.ExtendedLimits = new int[srt.EntryCount];
			
			for (int i = 0; i < srt.Counters.Length; i++) {
				Values[i] = srt.Counters[i];
				// Bit i of Extension sets Flags[i]: for i = 2 the mask is 4, so an Extension of
				// 0b0101 gives Flags[2] = 1.
				int bitvalue = (1 << i);
				bool isActive = ((srt.Extension & bitvalue) == bitvalue);
				Flags[i] = (isActive) ? 1 : 0;
				// Payload must hold at least as many items as Counters.
				Limits[i] = srt.Payload[i];
			}
			
			// The extended arrays are filled only when Length reaches 0xA4 and EntryCount is
			// positive; otherwise they stay all zero.
			HasExtended =
				(srt.Length >= 0xA4) &&
				(srt.EntryCount > 0);
				
			if (HasExtended) {
				for (int j = 0; j < srt.EntryValues.Length; j++) {
					ExtendedValues[j] = srt.EntryValues[j];
					int bitvalue = (1 << j);
					bool isActive = ((srt.Trailer & bitvalue) == bitvalue);
					ExtendedFlags[j] = (isActive) ? 1 : 0;
					ExtendedLimits[j] = srt.EntryTypes[j];
				}
			}
		}
		
		private string FormatEntries(string key, int[] values, int startIndex) {
			string total = "";
			// Numbers are 1-based and offset by startIndex: key "IP", startIndex 8 and i = 0 give
			// "IP:9=value;".
			for (int i = 0; i < values.Length; i++) {
				total += $"{key}:{startIndex + i + 1}={values[i]}" + ";";
			}
			return total;
		}
		
		private string FormatBoth(string key, int[] first, int[] second) {
			string total = FormatEntries(key, first, 0);
			if (this.HasExtended) {
				// Extended entries are always numbered from 9 upward, however many base entries
				// come before them.
				total += FormatEntries(key, second, 8);
			}
			return total;
		}
		
		public string Describe() {
			string total =
				EncodedStrings.DecodeString(54310)
				+ FormatBoth("IP", this.Values, this.ExtendedValues)
				+ FormatBoth("ACTIVE", this.Flags, this.ExtendedFlags)
				+ FormatBoth("CR", this.Limits, this.ExtendedLimits);
			return total;
		}
	}
}
