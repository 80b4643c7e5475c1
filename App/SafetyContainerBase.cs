/*
 * Base for 32-byte safety records. The constructor accepts data only if it is exactly 32 bytes
 * long and its checksum passes; it then copies the data into RawData and records the record as
 * valid. Whether or not that happens, it builds ten status views over bytes offset+10 to offset+19
 * and an idle-state view over offset+20 and 21, all on RawData. IsValid reports the flag fixed at
 * construction, and derived classes extend it. The constants give the rest of the layout:
 * timestamp at 4, DOM state at 22, power cycle at 23, error code at 24 and checksum at 30.
 */
using GARDEZO.Core.Safety.Monitoring;
using GARDEZO.Core.Safety.ActivityLog;
using System;

namespace App
{
	public abstract class SafetyContainerBase : ProtocolMessageBase
	{
		/// <summary>
		/// Set only in the constructor, when the length and checksum tests both pass. It stays
		/// false for null input, for a 31-byte array or for a bad checksum.
		/// </summary>
		private readonly bool isValid;

		protected const int SfStatusBlockOffset = 10;

		protected const int SfStatusBlockSize = 10;

		protected const int IdleStateOffset = 20;

		protected const int ShortLength = 2;

		protected const int DomStateOffset = 22;

		protected const int PowerCycleOffset = 23;

		protected const int LoggingEnabledMask = 1;

		protected const int ErrorCodeLength = 1;

		protected const int ErrorCodeOffset = 24;

		protected const int TimeStampOffset = 4;

		protected const int MaskOffset = 30;

		protected const int LimitLength = 2;

		protected const int DataSize = 32;

		private ISfStatus1 sfStatus1;

		private ISfStatus2 sfStatus2;

		private ISfStatus3 sfStatus3;

		private ISfStatus4 sfStatus4;

		private ISfStatus5 sfStatus5;

		private ISfStatus6 sfStatus6;

		private ISfStatus7 sfStatus7;

		private ISfStatus8 sfStatus8;

		private ISfStatus9 sfStatus9;

		private ISfStatus10 sfStatus10;

		private IIdleState idleState;

		protected SafetyContainerBase(byte[] data = null, int startIndex = 0, bool encoded = false) : base(data, startIndex, encoded)
		{
			// The length must be exactly 32, and startIndex plays no part in the test. A longer
			// buffer is therefore rejected even if startIndex points at a complete record.
			bool flag = data != null && data.Length == 32;
			if (flag)
			{
				bool flag2 = ArraySlicer.IsChecksumValid(data);
				if (flag2)
				{
					// The copy always lands at index 0 of RawData, and BlockCopy throws if RawData
					// is shorter than 32 bytes.
					System.Buffer.BlockCopy(data, 0, this.RawData, 0, 32);
					this.isValid = true;
				}
			}
			// The views are assigned even when the record was rejected, so they are never left
			// unset. Callers should still check IsValid before trusting them. SfStatus1 reads
			// offset+10 and each later status reads one byte further, up to SfStatus10 at
			// offset+19.
			this.SfStatus1 = new SfStatus1(this.RawData, this.offset + 10, encoded);
			this.SfStatus2 = new SfStatus2(this.RawData, this.offset + 10 + 1, encoded);
			this.SfStatus3 = new SfStatus3(this.RawData, this.offset + 10 + 2, encoded);
			this.SfStatus4 = new SfStatus4(this.RawData, this.offset + 10 + 3, encoded);
			this.SfStatus5 = new SfStatus5(this.RawData, this.offset + 10 + 4, encoded);
			this.SfStatus6 = new SfStatus6(this.RawData, this.offset + 10 + 5, encoded);
			this.SfStatus7 = new SfStatus7(this.RawData, this.offset + 10 + 6, encoded);
			this.SfStatus8 = new SfStatus8(this.RawData, this.offset + 10 + 7, encoded);
			this.SfStatus9 = new SfStatus9(this.RawData, this.offset + 10 + 8, encoded);
			this.SfStatus10 = new SfStatus10(this.RawData, this.offset + 10 + 9, encoded);
			// The idle state spans two bytes, offset+20 and 21, ending just before the DOM state
			// byte at 22.
			this.IdleState = new ActivityIdleState(this.RawData, this.offset + 20, encoded);
		}

		public ISfStatus1 SfStatus1
		{
			get
			{
				return this.sfStatus1;
			}
			private set
			{
				this.sfStatus1 = value;
			}
		}

		public ISfStatus2 SfStatus2
		{
			get
			{
				return this.sfStatus2;
			}
			private set
			{
				this.sfStatus2 = value;
			}
		}

		public ISfStatus3 SfStatus3
		{
			get
			{
				return this.sfStatus3;
			}
			private set
			{
				this.sfStatus3 = value;
			}
		}

		public ISfStatus4 SfStatus4
		{
			get
			{
				return this.sfStatus4;
			}
			private set
			{
				this.sfStatus4 = value;
			}
		}

		public ISfStatus5 SfStatus5
		{
			get
			{
				return this.sfStatus5;
			}
			private set
			{
				this.sfStatus5 = value;
			}
		}

		public ISfStatus6 SfStatus6
		{
			get
			{
				return this.sfStatus6;
			}
			private set
			{
				this.sfStatus6 = value;
			}
		}

		public ISfStatus7 SfStatus7
		{
			get
			{
				return this.sfStatus7;
			}
			private set
			{
				this.sfStatus7 = value;
			}
		}

		public ISfStatus8 SfStatus8
		{
			get
			{
				return this.sfStatus8;
			}
			private set
			{
				this.sfStatus8 = value;
			}
		}

		public ISfStatus9 SfStatus9
		{
			get
			{
				return this.sfStatus9;
			}
			private set
			{
				this.sfStatus9 = value;
			}
		}

		public ISfStatus10 SfStatus10
		{
			get
			{
				return this.sfStatus10;
			}
			private set
			{
				this.sfStatus10 = value;
			}
		}

		public IIdleState IdleState
		{
			get
			{
				return this.idleState;
			}
			private set
			{
				this.idleState = value;
			}
		}

		/// <summary>
		/// Virtual so that subclasses can add conditions. ActivityLogEntry, for example, also
		/// requires a nonzero timestamp.
		/// </summary>
		public virtual bool IsValid()
		{
			return this.isValid;
		}

		/// <summary>
		/// Returns the inherited payload array itself. Writes through it, such as the checksum
		/// writes in ActivityLogMask, change the record in place.
		/// </summary>
		internal byte[] RawData
		{
			get
			{
				return this.payload;
			}
		}
	}
}
