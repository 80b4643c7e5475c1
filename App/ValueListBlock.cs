/*
 * Reads a value list from a byte payload laid out as a 16-bit count at offset, then count 32-bit
 * values, then count 16-bit values. Each property re-reads the count and builds a new list on
 * every get, so nothing is cached, and a zero count yields an empty list.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Parameter;

namespace App
{
    /// <summary>
    /// Helper Object, contains converted Byte array to convenience data structure
    /// </summary>
    public class ValueListBlock : ProtocolMessageBase
    {
        public ValueListBlock(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Byte index for description texts
        /// </summary>
        public List<ushort> ShortValues
        {
            get
            {
                var values = new List<ushort>();
                for (ushort count = EndianBitConverter.ReadUInt16(payload, offset, isEncoded), i = 0; i < count; i++)
                {
                    // The 16-bit values start after all the 32-bit ones; with a count of 3 they
                    // sit at offset+14, +16 and +18.
                    ushort value = EndianBitConverter.ReadUInt16(payload, offset + 2 + count * 4 + i * 2, isEncoded);
                    values.Add(value);
                }
                return values;
            }
        }

        /// <summary>
        /// Cycle Times in µs for NAV Project Element
        /// </summary>
        public List<int> IntValues
        {
            get
            {
                var values = new List<int>();
                for (ushort count = EndianBitConverter.ReadUInt16(payload, offset, isEncoded), i = 0; i < count; i++)
                {
                    int value = EndianBitConverter.ReadInt32(payload, offset + 2 + i * 4, isEncoded);
                    // Tests the first of the four stored bytes; when it is above 127 the value is
                    // shifted by 2^32 in long arithmetic and truncated back to int.
                    if (payload[offset + 2 + i*4] > 127)
                    {
                        value = (int)(-(4294967296 - value));
                    }
                    values.Add(value);
                }
                return values;
            }
        }
    }
}
