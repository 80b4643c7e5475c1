/*
 * Encodes and decodes a serial link protocol built from byte frames that start with 16. Incoming
 * bytes collect in a list owned by the caller. ExtractFrame cuts one complete frame off the front
 * of that list and unescapes it, ClassifyFrame tells what kind of frame it is, and AssembleFrames
 * joins a run of data frames into one Packet. The Create methods build outgoing ACK, NAK, data and
 * command frames. Data frames carry a two-bit sequence number that this instance keeps and
 * advances with each one.
 */
using System;
using System.Collections.Generic;
namespace App
{
	internal class FrameCodec
	{
		private uint address;
		/// <summary>
		/// Two-bit send counter, 0 to 3, which ApplySequence writes into data frame headers.
		/// </summary>
		private byte sequence;
		private bool useSequence = true;
		private ChecksumCalculator2 checksumCalculator = new ChecksumCalculator2();
		public FrameCodec(uint address)
		{
			this.address = address;
		}
		/// <summary>
		/// Returns 0 for unknown, 1 for ACK and 2 for NAK. It returns 3 for an 8-byte frame and 4
		/// for a 7-byte frame whose control byte has high nibble 128 and whose fourth byte is 0,
		/// the shapes built by CreateDataFrame and CreateCommandFrame. It returns 5 for a frame
		/// ending in 23 plus a checksum and 6 for one ending in 3 plus a checksum. A type-2 frame
		/// must hold at least four bytes.
		/// </summary>
		public int ClassifyFrame(byte[] frame)
		{
			if (frame[0] != 16)
			{
				return 0;
			}
			switch (frame[1])
			{
			case 2:
				if ((frame[2] & 240) == 128 && frame[3] == 0)
				{
					if (frame.Length == 8)
					{
						return 3;
					}
					if (frame.Length == 7)
					{
						return 4;
					}
					return 0;
				}
				// The byte before the last is the end marker, because the last byte holds the
				// checksum.
				if (frame[frame.Length - 2] == 23)
				{
					return 5;
				}
				if (frame[frame.Length - 2] == 3)
				{
					return 6;
				}
				return 0;
			case 6:
				return 1;
			case 21:
				return 2;
			default:
				return 0;
			}
		}
		/// <summary>
		/// Returns 1 with frame set when a complete frame was removed from the front of buffer, 0
		/// when more bytes are needed, and -1 when the buffer ran empty while skipping or a frame
		/// of unknown type was dropped.
		/// </summary>
		public int ExtractFrame(List<byte> buffer, ref byte[] frame)
		{
			if (buffer.Count < 2)
			{
				return 0;
			}
			// Drops leading bytes until a 16 starts the buffer.
			while (true)
			{
				if (buffer.Count == 0)
				{
					return -1;
				}
				if (buffer[0] == 16)
				{
					break;
				}
				buffer.Remove(buffer[0]);
			}
			if (buffer.Count < 2)
			{
				return 0;
			}
			// ACK and NAK are two bytes with no body or checksum.
			if (buffer[1] == 6 || buffer[1] == 21)
			{
				int length = 2;
				frame = new byte[length];
				for (int i = 0; i < length; i++)
				{
					frame[i] = buffer[i];
				}
				for (int j = 0; j < length; j++)
				{
					buffer.Remove(buffer[0]);
				}
				return 1;
			}
			// Seven bytes is the smallest data frame: 16, 2, two header bytes, 16, an end marker
			// and a checksum.
			if (buffer.Count < 7)
			{
				return 0;
			}
			// Toggles on each 16 from index 2, so a doubled 16 in the body leaves it false, and
			// only an unpaired 16 before a 3 or 23 marks the end. Example: in 16 2 128 0 16 16 16
			// 3 c the frame ends at the 3, since three 16s leave it true.
			bool escaped = false;
			if (buffer[1] == 2)
			{
				int k = 2;
				while (k < buffer.Count)
				{
					if (buffer[k] == 16)
					{
						escaped = !escaped;
					}
					if (buffer[k] == 3 || buffer[k] == 23)
					{
						if (escaped)
						{
							// The frame takes one more byte after the end marker for the checksum;
							// until that byte arrives the scan goes on and ends with 0.
							if (buffer.Count >= k + 2)
							{
								int length = k + 2;
								frame = new byte[length];
								for (int l = 0; l < length; l++)
								{
									frame[l] = buffer[l];
								}
								for (int m = 0; m < length; m++)
								{
									buffer.Remove(buffer[0]);
								}
								frame = this.Unescape(frame);
								return 1;
							}
						}
					}
					k++;
				}
				return 0;
			}
			// Any other second byte: the 16 and that byte are dropped so the next call can find a
			// new start.
			for (int n = 0; n < 2; n++)
			{
				buffer.Remove(buffer[0]);
			}
			return -1;
		}
		/// <summary>
		/// Each frame is 4 header bytes, its body, then 16, an end marker and a checksum, so it
		/// adds Length - 7 bytes; frames of 10 and 9 bytes give a 5-byte payload. Channel and
		/// Sequence come from the first frame, and each later frame's fourth byte must equal its
		/// position (1, 2, ...) or null is returned. The list is cleared on both paths.
		/// </summary>
		public Packet AssembleFrames(List<byte[]> frames)
		{
			Packet packet = new Packet();
			int remaining = 0;
			uint totalLength = 0u;
			uint frameIndex = 0u;
			uint position = 0u;
			int i = 0;
			while (i < frames.Count)
			{
				totalLength += (uint)(frames[i].Length - 7);
				i++;
			}
			byte[] array = new byte[totalLength];
			remaining = frames.Count;
			using (List<byte[]>.Enumerator enumerator = frames.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					byte[] frame = enumerator.Current;
					if (frameIndex == 0u)
					{
						// The high nibble of the control byte picks the channel; other values
						// leave Channel at 0.
						switch ((byte)(frame[2] & 240))
						{
						case 128:
							packet.Channel = 1;
							break;
						case 160:
							packet.Channel = 2;
							break;
						case 64:
							packet.Channel = 0;
							break;
						case 192:
							packet.Channel = 3;
							break;
						}
						packet.Sequence = frame[3];
					}
					else
					{
						if (frame[3] != frameIndex)
						{
							frames.Clear();
							return null;
						}
					}
					for (int j = 4; j < frame.Length - 3; j++)
					{
						array[position++] = frame[j];
					}
					frameIndex += 1u;
					remaining--;
					if (remaining == 0)
					{
						packet.Payload = array;
						break;
					}
				}
			}
			frames.Clear();
			return packet;
		}
		/// <summary>
		/// Doubles every 16, so 1 16 2 becomes 1 16 16 2; returns data itself when it holds no 16.
		/// </summary>
		private byte[] Escape(byte[] data)
		{
			uint count = 0u;
			foreach (byte b in data)
			{
				if (b == 16)
				{
					count += 1u;
				}
			}
			byte[] result;
			if (count != 0u)
			{
				uint position = 0u;
				byte[] array = new byte[data.Length + (long)count];
				for (int j = 0; j < data.Length; j++)
				{
					array[position++] = data[j];
					if (data[j] == 16)
					{
						array[position++] = data[j];
					}
				}
				result = array;
			}
			else
			{
				result = data;
			}
			return result;
		}
		/// <summary>
		/// Undoes the doubling only in the body, indexes 4 to Length - 4, and leaves header and
		/// trailer as they are. Example: 16 2 h s 16 16 5 16 3 c has two body 16s, so the result is
		/// one byte shorter.
		/// </summary>
		private byte[] Unescape(byte[] data)
		{
			uint count = 0u;
			for (int i = 4; i < data.Length - 3; i++)
			{
				if (data[i] == 16)
				{
					count += 1u;
				}
			}
			byte[] result;
			if (count != 0u)
			{
				count /= 2u;
				byte[] array = new byte[data.Length - (long)count];
				byte previous = 0;
				uint position = 0u;
				try
				{
					for (int j = 0; j < data.Length; j++)
					{
						array[position++] = data[j];
						if (j >= 4 && j < data.Length - 3)
						{
							// A second 16 in a row steps position back so the next byte overwrites
							// it. previous is reset so that 16 16 16 16 yields two 16s.
							if (data[j] == 16 && previous == 16)
							{
								position -= 1u;
								previous = 0;
							}
							else
							{
								previous = data[j];
							}
						}
					}
					result = array;
				}
				catch (Exception)
				{
					result = data;
				}
			}
			else
			{
				result = data;
			}
			return result;
		}
		public byte[] CreateAckFrame()
		{
			byte[] array = new byte[2];
			array[0] = 16;
			array[1] = 6;
			return array;
		}
		public byte[] CreateNakFrame()
		{
			byte[] array = new byte[2];
			array[0] = 16;
			array[1] = 21;
			return array;
		}
		/// <summary>
		/// Builds 16 2, a control byte of 128 marked by ApplySequence, two zero bytes, 16 3, then a
		/// checksum over the three marked header bytes.
		/// </summary>
		public byte[] CreateDataFrame()
		{
			byte[] array = new byte[3];
			byte[] array2 = new byte[8];
			array[0] = 128;
			array[1] = 0;
			array[2] = 0;
			this.ApplySequence(ref array);
			array2[0] = 16;
			array2[1] = 2;
			array2[2] = array[0];
			array2[3] = array[1];
			array2[4] = array[2];
			array2[5] = 16;
			array2[6] = 3;
			array2[7] = this.checksumCalculator.ComputeChecksum(array);
			return array2;
		}
		/// <summary>
		/// Same layout with two header bytes and no sequence bits, so it does not advance the
		/// counter.
		/// </summary>
		public byte[] CreateCommandFrame()
		{
			byte[] array = new byte[2];
			byte[] array2 = new byte[7];
			array[0] = 128;
			array[1] = 0;
			array2[0] = 16;
			array2[1] = 2;
			array2[2] = 128;
			array2[3] = 0;
			array2[4] = 16;
			array2[5] = 3;
			array2[6] = this.checksumCalculator.ComputeChecksum(array);
			return array2;
		}
		/// <summary>
		/// Counts 0, 1, 2, 3, then back to 0.
		/// </summary>
		private void IncrementSequence()
		{
			this.sequence += 1;
			if (this.sequence >= 4)
			{
				this.sequence = 0;
			}
		}
		private void DecrementSequence()
		{
			if (this.sequence == 0)
			{
				this.sequence = 3;
			}
			else
			{
				this.sequence -= 1;
			}
		}
		/// <summary>
		/// Sets bit 4 and the counter in the control byte, then advances. Example: with counter 2,
		/// 128 becomes 134 and 3 is left for the next frame. When UseSequence is false the header
		/// is left as is.
		/// </summary>
		private void ApplySequence(ref byte[] header)
		{
			if (this.useSequence)
			{
				header[0] |= 4;
				header[0] |= this.sequence;
				this.IncrementSequence();
			}
		}
		public bool UseSequence
		{
			get
			{
				return this.useSequence;
			}
			set
			{
				this.useSequence = value;
			}
		}
		public uint Address
		{
			get
			{
				return this.address;
			}
			set
			{
				this.address = value;
			}
		}
	}
}
