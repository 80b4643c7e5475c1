/*
 * Holds one reassembled message, its payload bytes, channel number and sequence byte, which
 * FrameCodec.AssembleFrames fills in from a run of frames.
 */
using App;
namespace App
{
	public class Packet : IPayloadTarget
	{
		private byte[] payload;
		private byte channel;
		private byte sequence;
		public Packet()
		{
		}
		public byte[] Payload
		{
			get
			{
				return this.payload;
			}
			set
			{
				this.payload = value;
			}
		}
		public byte Channel
		{
			get
			{
				return this.channel;
			}
			set
			{
				this.channel = value;
			}
		}
		public byte Sequence
		{
			get
			{
				return this.sequence;
			}
			set
			{
				this.sequence = value;
			}
		}
	}
}
