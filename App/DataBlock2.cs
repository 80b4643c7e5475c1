/*
 * Struct of char buffers, counters and byte status fields. Its arrays start null, and a copy of
 * the struct shares the same arrays.
 */
using System;

namespace App
{
    internal struct DataBlock2
    {
        public const int BufferSize = 24;
        public const int HeaderSize = 6;
        public char[] NameBuffer;
        public char[] ValueBuffer;
        public char[] DataBuffer;
        public UInt32 Sequence;
        public UInt32 Checksum;
        public UInt32 Length;
        public Byte Flags;
        public Byte Status;
        public Byte Mode;
        public char[] TextBuffer;
    }
}
