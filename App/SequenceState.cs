/*
 * Holds the mode flag, the awaiting-ack flag and the send and receive counters that SequenceFramer
 * reads and updates. Both counters start at 1, and sequencing starts off.
 */
namespace App
{
  public class SequenceState
  {
    private bool sequenceNumbersUsed;
    private bool waitingForAckNak;
    private uint sendSequence = 1;
    private uint receiveSequence = 1;

    public SequenceState()
    {
    }

    public bool SequenceNumbersUsed
    {
      get
      {
        return this.sequenceNumbersUsed;
      }
      set
      {
        this.sequenceNumbersUsed = value;
      }
    }

    public uint SendSequence
    {
      get
      {
        return this.sendSequence;
      }
      set
      {
        SequenceState state = this;
        uint num;
        // A value with the top bit set is stored as zero, so incrementing 0x7FFFFFFF wraps the
        // counter to 0. The counter therefore always fits the 31 bits the framer reads back.
        if ((value & 0x80000000U) == 0U)
        {
          num = value;
        }
        else
        {
          num = 0U;
        }

        state.sendSequence = num;
      }
    }

    public uint ReceiveSequence
    {
      get
      {
        return this.receiveSequence;
      }
      set
      {
        SequenceState state = this;
        uint num;
        if ((value & 0x80000000U) == 0U)
        {
          num = value;
        }
        else
        {
          num = 0U;
        }

        state.receiveSequence = num;
      }
    }

    public bool WaitingForAckNak
    {
      get
      {
        return this.waitingForAckNak;
      }
      set
      {
        this.waitingForAckNak = value;
      }
    }
  }
}
