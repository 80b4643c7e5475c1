/*
 * Adds and strips a sequence-number header on byte frames, with the counters held in a
 * SequenceState that callers may share. TryUnframe turns sequencing on or off based on received
 * frames, and while it is off both methods pass bytes through unchanged. Data longer than three
 * bytes is framed with the send counter; shorter data is framed with the receive counter as an
 * acknowledgement.
 */
using System;
using GARDEZO.Core.Common.Logger;

namespace App
{
  public class SequenceFramer
  {
    private readonly SequenceState state;
    private readonly ILogger logger;
    private readonly bool bigEndian;

    public SequenceFramer(ILogger logger, bool bigEndian = false, SequenceState state = null)
    {
      this.bigEndian = bigEndian;
      this.state = state ?? new SequenceState();
      this.logger = logger;
    }

    public byte[] Frame(byte[] data)
    {
      if (!this.state.SequenceNumbersUsed)
      {
        return data;
      }

      int offset = 1;
      byte[] numArray;
      // Example: six bytes d0..d5 become d0, d1, d2|0x18, 0x80, d3, four send-counter bytes, d4,
      // d5. TryUnframe recognises the 0x18 bits and the 0x80 byte and reverses this layout.
      if (data.Length > 3)
      {
        numArray = new byte[data.Length + 5];
        offset = 5;
        numArray[0] = data[0];
        numArray[1] = data[1];
        numArray[2] = (byte) (data[2] | 24);
        numArray[3] = 128;
        numArray[4] = data[3];
        this.logger.DebugWithFormat("Encoding ESC Sequence Number {0}", new object[1]
        {
          (object) this.state.SendSequence
        });
        // Post-increment: the frame carries n and SendSequence becomes n + 1, which is how
        // TryUnframe matches the ack for n.
        EndianBitConverter.WriteUInt32(numArray, offset, this.state.SendSequence++, this.bigEndian);
        this.state.WaitingForAckNak = true;
        Buffer.BlockCopy((Array) data, offset - 1, (Array) numArray, offset + 4, data.Length - (offset - 1));
      }
      else
      {
        // Short data: [a, b] becomes [a, four receive-counter bytes, b]. The first copy needs at
        // least one byte.
        numArray = new byte[data.Length + 4];
        Buffer.BlockCopy((Array) data, 0, (Array) numArray, 0, offset);
        EndianBitConverter.WriteUInt32(numArray, offset, this.state.ReceiveSequence, this.bigEndian);
        Buffer.BlockCopy((Array) data, offset, (Array) numArray, offset + 4, data.Length - offset);
      }

      return numArray;
    }

    public bool TryUnframe(byte[] framed, out byte[] data)
    {
      // Only frames over six bytes change the mode. Both marks turn sequencing on, and missing
      // 0x18 bits turn it off.
      if (!this.state.SequenceNumbersUsed && framed.Length > 6 && (framed[2] & 24) == 24 && framed[3] == 128)
      {
        this.state.SequenceNumbersUsed = true;
        this.logger.DebugWithFormat("Sequence Number for ESC used", new object[0]);
      }
      else if (this.state.SequenceNumbersUsed && framed.Length > 6 && (framed[2] & 24) != 24)
      {
        this.state.SequenceNumbersUsed = false;
        this.logger.DebugWithFormat("-- Sequence Number for ESC NOT USED", new object[0]);
      }

      if (!this.state.SequenceNumbersUsed)
      {
        data = framed;
        return true;
      }

      data = (byte[]) null;
      if (framed.Length > 6)
      {
        // The top bit is masked off, as SequenceState does. A number older than ReceiveSequence is
        // dropped with no data, but it still becomes the new ReceiveSequence.
        uint num = EndianBitConverter.ReadUInt32(framed, 5, this.bigEndian) & (uint) int.MaxValue;
        if (num >= this.state.ReceiveSequence)
        {
          this.state.ReceiveSequence = num;
          this.logger.DebugWithFormat("Recd Sequence Number {0}", new object[1]
          {
            (object) num
          });
          data = new byte[framed.Length - 5];
          data[0] = framed[0];
          data[1] = framed[1];
          data[2] = (byte) ((int) framed[2] & -25);
          data[3] = framed[4];
          Buffer.BlockCopy((Array) framed, 9, (Array) data, 4, framed.Length - 5 - 4);
          return true;
        }

        this.state.ReceiveSequence = num;
        this.logger.DebugWithFormat("Recd Sequence Number {0}", new object[1]
        {
          (object) num
        });
      }
      else
      {
        // Short frames are acks laid out as a lead byte, four counter bytes and a trailing byte at
        // index 5, so six bytes are expected. A matching ack yields just the lead and trailing
        // bytes.
        uint num = EndianBitConverter.ReadUInt32(framed, 1, this.bigEndian) & (uint) int.MaxValue;
        this.logger.DebugWithFormat("Rec'd Ack {0}", new object[1]
        {
          (object) num
        });
        if (this.state.WaitingForAckNak)
        {
          if (num + 1U == this.state.SendSequence)
          {
            this.state.WaitingForAckNak = false;
            data = new byte[2];
            data[0] = framed[0];
            data[1] = framed[5];
            return true;
          }

          // An ack beyond the last sent number resyncs SendSequence to that number. An older ack
          // only clears the wait.
          if (num + 1U > this.state.SendSequence)
          {
            this.state.WaitingForAckNak = false;
            this.state.SendSequence = num;
            this.logger.DebugWithFormat("---{0} Ack'd forget the sent messages;", new object[1]
            {
              (object) num
            });
            return false;
          }

          this.state.WaitingForAckNak = false;
        }
      }

      return false;
    }
  }
}
