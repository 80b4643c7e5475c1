/*
 * Exposes ten read-only idle flags taken from two consecutive bytes. The first eight flags are
 * bits 0 to 7 of the byte at startIndex, and the last two are bits 0 and 1 of the next byte. Each
 * property asks an IdleByteView for one bit. SafetyContainerBase builds this object at offset+20
 * of its record.
 */
using GARDEZO.Core.Safety.ActivityLog;

namespace App
{
	public class ActivityIdleState : ProtocolMessageBase, IIdleState
	{
		private IdleByteView byte1;

		private IdleByteView byte2;

		internal ActivityIdleState(byte[] data = null, int startIndex = 0, bool encoded = false) : base(data, startIndex, encoded)
		{
			this.Byte1 = new IdleByteView(data, startIndex, encoded);
			// The second view starts one byte after the first, so together they cover startIndex
			// and startIndex+1.
			this.Byte2 = new IdleByteView(data, startIndex + 1, encoded);
		}

		internal IdleByteView Byte1
		{
			get
			{
				return this.byte1;
			}
			private set
			{
				this.byte1 = value;
			}
		}

		internal IdleByteView Byte2
		{
			get
			{
				return this.byte2;
			}
			private set
			{
				this.byte2 = value;
			}
		}

		public bool Ss1Idle
		{
			get
			{
				return this.Byte1.IsBitSet(0);
			}
		}

		public bool Ss2Idle
		{
			get
			{
				return this.Byte1.IsBitSet(1);
			}
		}

		public bool SqsIdle
		{
			get
			{
				return this.Byte1.IsBitSet(2);
			}
		}

		public bool SosIdle
		{
			get
			{
				return this.Byte1.IsBitSet(3);
			}
		}

		public bool SsrIdle
		{
			get
			{
				return this.Byte1.IsBitSet(4);
			}
		}

		public bool SlsIdle
		{
			get
			{
				return this.Byte1.IsBitSet(5);
			}
		}

		public bool SdiPlusIdle
		{
			get
			{
				return this.Byte1.IsBitSet(6);
			}
		}

		public bool SdiMinusIdle
		{
			get
			{
				return this.Byte1.IsBitSet(7);
			}
		}

		/// <summary>
		/// The flags switch to the second byte here. Bit 0 of Byte2 is the ninth flag overall.
		/// </summary>
		public bool SmsIdle
		{
			get
			{
				return this.Byte2.IsBitSet(0);
			}
		}

		public bool SarIdle
		{
			get
			{
				return this.Byte2.IsBitSet(1);
			}
		}
	}
}
