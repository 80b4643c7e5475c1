/*
 * Decodes one 32-byte activity log record on top of SafetyContainerBase, which does the checksum
 * check and builds the status and idle views. This class adds four things: a record number at
 * offset 0, a 48-bit millisecond timestamp read from offset 4, a DOM state byte at 22 and a
 * power-cycle marker at 23. It also adds an error view at 24. IsValid tightens the base check so
 * that a record with a zero timestamp counts as invalid.
 */
using GARDEZO.Core.Safety.ActivityLog;
using GARDEZO.Core.Safety.Error;
using System;

namespace App
{
	public class ActivityLogEntry : SafetyContainerBase, IActivityLogItem, IActivityLogData
	{
		internal const int RecordNumberOffset = 0;

		internal const int TimeStampOffset2 = 4;

		internal const int TimeStampSize = 4;

		internal const int StateSize = 6;

		private IError errorCode;

		public ActivityLogEntry(byte[] data = null, int startIndex = 0, bool encoded = false) : base(data, startIndex, encoded)
		{
			this.ErrorCode = new TelegramError(data, this.offset + 24, encoded);
		}

		public uint RecordNumber
		{
			get
			{
				return EndianBitConverter.ReadUInt32(RawData, this.offset, isEncoded);
			}
		}

		public TimeSpan TimeStamp
		{
			get
			{
				// The raw value is in milliseconds, and one millisecond is 10000 ticks of 100 ns.
				// For example, raw 1500 gives 15,000,000 ticks, which is 1.5 s.
				return new TimeSpan(this.RawTimeStamp * 10000L);
			}
		}

		private long RawTimeStamp
		{
			get
			{
				// Reads 8 bytes at offset+4, drops the low 16 bits and keeps 48 bits. The mask
				// 2^48−1 clears any sign bits that the arithmetic shift copies in from a negative
				// long, so the result is never negative.
				return EndianBitConverter.ReadInt64(RawData, this.offset + 4, isEncoded) >> 16 & 281474976710655L;
			}
		}

		public byte DomState
		{
			get
			{
				return Convert.ToByte(EndianBitConverter.ReadByte(RawData, this.offset + 22, isEncoded));
			}
		}

		public bool PowerCycle
		{
			get
			{
				// True when every bit of 238 (binary 11101110) is set. Bits 0 and 4 are ignored,
				// so 0xEE and 0xFF both count, while 0xEC does not.
				return (this.PowerCycleByte & 238) == 238;
			}
		}

		private byte PowerCycleByte
		{
			get
			{
				return Convert.ToByte(EndianBitConverter.ReadByte(RawData, this.offset + 23, isEncoded));
			}
		}

		public override bool IsValid()
		{
			bool result;
			if (base.IsValid())
			{
				// The timestamp cannot be negative, so this rejects only a zero timestamp, even
				// when the checksum passed.
				bool flag = this.TimeStamp > TimeSpan.Zero;
				result = flag;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public IError ErrorCode
		{
			get
			{
				return this.errorCode;
			}
			private set
			{
				this.errorCode = value;
			}
		}
	}
}
