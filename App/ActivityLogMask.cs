/*
 * Edits logging-enable flags inside a 32-byte safety record. DOM-state logging is bit 0 of byte
 * 22, and error and warning logging are bits 0 and 1 of byte 24. Each setter changes one bit and
 * then recomputes the 16-bit checksum stored at offset+30. This keeps the record consistent with
 * the checksum check that SafetyContainerBase applies.
 */
using GARDEZO.Core.Safety.ActivityLog;

namespace App
{
	public class ActivityLogMask : SafetyContainerBase, IActivityLogMask, IActivityLogData
	{
		internal ActivityLogMask(byte[] payload, int offset, bool isEncoded)
			: base(payload, offset, isEncoded)
		{
		}

		public bool DomStateLogging
		{
			get
			{
				return (this.payload[22] & 1) != 0;
			}
			set
			{
				if (value)
				{
					this.payload[22] |= 1;
				}
				else
				{
					// Masking with 254 clears only bit 0 and leaves the other seven bits of byte
					// 22 as they were.
					this.payload[22] &= 254;
				}
				this.UpdateChecksum();
			}
		}

		public bool ErrorLogging
		{
			get
			{
				return (this.payload[24] & 1) != 0;
			}
			set
			{
				if (value)
				{
					this.payload[24] |= 1;
				}
				else
				{
					this.payload[24] &= 254;
				}
				this.UpdateChecksum();
			}
		}

		public bool WarningLogging
		{
			get
			{
				return (this.payload[24] & 2) != 0;
			}
			set
			{
				if (value)
				{
					this.payload[24] |= 2;
				}
				else
				{
					// Masking with 253 clears bit 1 only, so the error flag in bit 0 of the same
					// byte is kept.
					this.payload[24] &= 253;
				}
				this.UpdateChecksum();
			}
		}

		public ushort Checksum
		{
			get
			{
				return EndianBitConverter.ReadUInt16(RawData, this.offset + 30, isEncoded);
			}
			private set
			{
				EndianBitConverter.WriteUInt16(this.RawData, this.offset + 30, value, isEncoded);
			}
		}

		public void UpdateChecksum()
		{
			// The length argument is 30, matching the checksum's own position at offset 30, so the
			// stored checksum is not part of its input.
			this.Checksum = ArraySlicer.ComputeChecksum(this.RawData, 30u);
		}

		public byte[] Values
		{
			get
			{
				// Returns bytes 0 to 31 of RawData, which is the whole block including the
				// checksum just written.
				return EndianBitConverter.GetSubArray(this.RawData, 0, 32);
			}
		}
	}
}
