/*
 * Reads a dictionary whose file starts with a fixed-layout record, followed by an entry index,
 * packed per-entry bit offsets, a bit stream and a binary decoding tree. The byte-array
 * constructor parses the record with ParseDictionaryInfo and copies each table out of the raw
 * bytes from the offset the record gives; it loads only the Broadcast link mode. ExpandText
 * decodes one entry. It asks GetBitRange, which reads packed offsets through ReadBits, for the
 * entry's bit span, then walks the tree one bit at a time and recurses when a leaf refers to
 * another entry. WriteReport reads the raw bytes again and writes the record fields, layout checks
 * and a per-character table, stopping early when a check fails.
 */
using System;
using System.Text;

namespace App
{
    /// <summary>
    /// Only the byte-array constructor sets header, info and rawData, and WriteReport reads all
    /// three; the table-based constructor fills only the decoding tables.
    /// </summary>
    public class DictionaryReader
    {
        /// <summary>
        /// One 8-byte row of the table that WriteReport reads at record.Id: a 4-byte character
        /// code, then a 4-byte offset into rawData.
        /// </summary>
        private struct IndexEntry
        {
            public uint Character;
            public uint Offset;
        }

        /// <summary>
        /// Tree leaf values from 0xE000 up to but not including 0xF900 are references to another
        /// entry rather than characters; 57344 maps to entry entryCount, 57345 to entryCount + 1,
        /// and so on.
        /// </summary>
        private const ulong ReferenceBase = 57344uL;
        private const ulong ReferenceLimit = 63744uL;

        /// <summary>
        /// Reads the fixed record starting at offset, so data needs at least offset + 156 bytes or
        /// BitConverter throws. ValueBuffer is decoded as UTF-16, so its 24 bytes give 12 chars,
        /// while the UTF-8 buffers give up to 24. DataBuffer starts at offset + 80, so bytes 56 to
        /// 79 are not read. ValueType reads four bytes at 148 but keeps only the low byte, which
        /// overlaps Padding at 149.
        /// </summary>
        internal static ParameterRecordLite ParseDictionaryInfo(byte[] data, FrameHeader header, int offset = 0)
        {
            return new ParameterRecordLite()
            {
                Header = header,
                Data = new DataBlock2()
                {
                    NameBuffer = UTF8Encoding.UTF8.GetString(data, offset + 8, 24).ToCharArray(),
                    ValueBuffer = UnicodeEncoding.Unicode.GetString(data, offset + 32, 24).ToCharArray(),
                    DataBuffer = UTF8Encoding.UTF8.GetString(data, offset + 56 + 24, 24).ToCharArray(),
                    Sequence = BitConverter.ToUInt32(data, offset + 104),
                    Checksum = BitConverter.ToUInt32(data, offset + 108),
                    Length = BitConverter.ToUInt32(data, offset + 112),
                    Flags = data[offset + 116],
                    Status = data[offset + 117],
                    Mode = data[offset + 118],
                    TextBuffer = UTF8Encoding.UTF8.GetString(data, offset + 119, 6).ToCharArray()
                },

                Position = BitConverter.ToUInt32(data, offset + 125),
                Size = BitConverter.ToUInt32(data, offset + 129),
                Count = BitConverter.ToUInt32(data, offset + 133),
                Capacity = BitConverter.ToUInt32(data, offset + 137),
                Scale = (sbyte)data[offset + 141],
                Precision = (sbyte)data[offset + 142],
                Exponent = (sbyte)data[offset + 143],
                Decimals = (sbyte)data[offset + 144],
                Shift = (sbyte)data[offset + 145],
                Sign = (sbyte)data[offset + 146],
                Alignment = data[offset + 147],
                ValueType = (LinkMode)(byte)BitConverter.ToInt32(data, offset + 148),
                Padding = data[offset + 149],
                Checksum = BitConverter.ToUInt32(data, offset + 150),
                Version = BitConverter.ToUInt16(data, offset + 154),
            };
        }

        #region Table Loading
        /// <summary>
        /// Same array as block.ValueBuffer when built from bytes; WriteReport compares the two by
        /// reference.
        /// </summary>
        private readonly char[] valueChars = null;
        /// <summary>
        /// One Int32 per entry, read from the record's Size offset.
        /// </summary>
        private readonly int[] index = null;
        /// <summary>
        /// Bytes from the record's Capacity offset to the end of the data; the rest of the array
        /// stays zero.
        /// </summary>
        private readonly byte[] bitStream = null;
        /// <summary>
        /// Packed start offsets, offsetBits wide each, read from the record's Count offset; entry n
        /// uses values n and n + 1.
        /// </summary>
        private readonly byte[] offsetData = null;
        /// <summary>
        /// Node n at or above leafCount has its children at leafCount + 2 * (n - leafCount) and the
        /// slot after it; a node below leafCount is a leaf whose value is tree[node].
        /// </summary>
        private readonly ushort[] tree = null;

        private readonly int entryCount;
        private readonly byte offsetBits;
        /// <summary>
        /// Also the root node id: every symbol decode starts its walk at leafCount.
        /// </summary>
        private readonly ushort leafCount;

        /// <summary>
        /// WriteReport stops before the per-character table when this is not the zero value.
        /// </summary>
        private readonly Direction direction;
        /// <summary>
        /// Set only by the table-based constructor; used by GetBitRange only when offsetBits is 32.
        /// </summary>
        private readonly uint[] bitOffsets;
        private FrameHeader header;
        private DataBlock2 block;
        private char[] alphabet;
        private readonly byte[] rawData;
        private ParameterRecordLite info;

        internal DictionaryReader(byte[] data, FrameHeader header, Direction direction = Direction.Off)
        {
            this.header = header;
            rawData = data;

            var parsed = ParseDictionaryInfo(data, header);
            info = parsed;

            block = parsed.Data;
            valueChars = parsed.Data.ValueBuffer;
            // The index of Position four-byte values at Size must fit in data. Long arithmetic
            // keeps the sum from wrapping; for example, Size 162 with Position 10 needs at least
            // 202 bytes.
            if ((long)parsed.Size + (long)parsed.Position * 4 > data.Length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            entryCount = (int)parsed.Position;
            index = new int[parsed.Position];
            for (int i = 0; i < parsed.Position; i++)
            {
                index[i] = BitConverter.ToInt32(data, (int)parsed.Size + i * 4);
            }
            // Only Broadcast loads tables; every other mode throws NotSupportedException.
            switch (parsed.ValueType)
            {
            case LinkMode.Unlinked:
                {
                    throw new NotSupportedException();
                }
            case LinkMode.Direct:
                {
                    throw new NotSupportedException();
                }
            case LinkMode.Relayed:
                {
                    throw new NotSupportedException();
                }
            case LinkMode.Broadcast:
                {
                    // Each table array is sized to data.Length and filled from its offset until
                    // the data ends. For example, with 1000 bytes and Capacity 600, 400 bytes are
                    // copied and 600 zeros follow, so bit reads past the stream's end return zeros
                    // instead of throwing.
                    bitStream = new byte[data.Length];
                    for (int i = 0; i < data.Length; i++)
                    {
                        if ((long)parsed.Capacity + i >= data.Length)
                        {
                            break;
                        }
                        bitStream[i] = data[(long)parsed.Capacity + i];
                    }
                    offsetData = new byte[data.Length];
                    for (int i = 0; i < data.Length; i++)
                    {
                        if ((long)parsed.Count + i >= data.Length)
                        {
                            break;
                        }
                        offsetData[i] = data[(long)parsed.Count + i];
                    }
                    offsetBits = parsed.Padding;
                    tree = new ushort[data.Length];
                    for (int i = 0; i < data.Length; i++)
                    {
                        // A node is stored only if both of its bytes lie inside data; the loop
                        // stops at the first pair that would run past the end.
                        if ((long)parsed.Checksum + i * 2 + 1 >= data.Length)
                        {
                            break;
                        }
                        ushort node = BitConverter.ToUInt16(data, (int)parsed.Checksum + i * 2);
                        tree[i] = node;
                    }
                    // The record's Version field is the leaf count and root node id.
                    leafCount = parsed.Version;
                    return;
                }
            default:
                {
                    throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Takes prepared tables directly. The block gets only Length = 1, and header, info and
        /// rawData keep their default values.
        /// </summary>
        internal DictionaryReader(char[] valueChars, int entryCount, byte[] bitStream, int[] index, byte[] offsetData, byte offsetBits, ushort[] tree, ushort leafCount, Direction direction, char[] alphabet, uint[] bitOffsets)
        {
            this.index = index;
            this.tree = tree;
            this.offsetData = offsetData;
            this.leafCount = leafCount;
            this.offsetBits = offsetBits;
            this.direction = direction;
            this.alphabet = alphabet;
            this.bitOffsets = bitOffsets;
            this.entryCount = entryCount;
            this.valueChars = valueChars;
            this.bitStream = bitStream;
            block = new DataBlock2()
            {
                Length = 1
            };
        }

        public int GetEntryCount()
        {
            return entryCount;
        }

        /// <summary>
        /// Entries at or past entryCount return -1; only the upper bound is checked.
        /// </summary>
        public int GetIndex(int entry)
        {
            if (entry < entryCount)
            {
                return index[entry];
            }
            return -1;
        }

        /// <summary>
        /// Appends the decoded entry to text and returns the number of characters added, counting
        /// those added by nested references. maxLength is checked only before each symbol, and a
        /// nested reference gets the remaining budget.
        /// </summary>
        public int ExpandText(ref string text, int entry, int maxLength = 1048576)
        {
            if (text == null)
            {
                text = string.Empty;
            }
            var written = 0;
            uint bitPosition = 0u, bitEnd = 0u;
            GetBitRange(entry, ref bitPosition, ref bitEnd);
            uint byteIndex = bitPosition / 8;
            // Counts the bytes after byteIndex that have been loaded so far, so the next load
            // takes the byte that follows them.
            int nextByte = 1;
            // bits holds the unread bits of the current byte, with the next bit in bit 0; for
            // example, bitPosition 13 gives byteIndex 1 and a shift of 5.
            byte bits = Convert.ToByte(bitStream[byteIndex] >> (int)(bitPosition & 7));
            while (bitPosition < bitEnd && written < maxLength)
            {
                var node = leafCount;
                int slot;
                do
                {
                    // Maps an internal node to the first slot of its child pair; with leafCount
                    // 100 and node 103 the children are tree[106] and tree[107].
                    slot = leafCount + (node - leafCount) * 2;
                    // A 1 bit takes the second child and a 0 bit the first.
                    if (Convert.ToBoolean(bits & 1))
                    {
                        node = tree[slot + 1];
                    }
                    else
                    {
                        node = tree[slot];
                    }
                    bits /= 2;
                    bitPosition++;
                    // Crossing a byte boundary loads the next byte of the stream, since the
                    // shifted-out bits are used up.
                    if ((bitPosition & 7) == 0)
                    {
                        bits = bitStream[byteIndex + nextByte];
                        nextByte++;
                    }
                } while (node >= leafCount);
                ushort value = tree[node];
                if (value >= ReferenceBase && value < ReferenceLimit)
                {
                    // Expands the referenced entry in place; with entryCount 500, value 57346
                    // expands entry 502, an offset slot past the ordinary entries.
                    var expanded = ExpandText(ref text, value - (int)ReferenceBase + entryCount, maxLength - written);
                    written += expanded;
                }
                else
                {
                    text = string.Concat(text, ((char)value).ToString());
                    written++;
                }
            }
            return written;
        }

        /// <summary>
        /// Writes a diagnostic report. Every message comes from EncodedStrings.DecodeString by
        /// number, and most failed checks write a message and return.
        /// </summary>
        public void WriteReport(System.IO.StreamWriter writer)
        {
            // The zero-Crc and wrong-kind messages are written without stopping the report.
            if (header.Crc == 0)
            {
                writer.WriteLine(EncodedStrings.DecodeString(88189));
            }
            if (header.Kind != FileType2.FiletypeDictionary)
            {
                writer.WriteLine(EncodedStrings.DecodeString(88246));
            }
            writer.WriteLine(EncodedStrings.DecodeString(88317));
            writer.WriteLine(EncodedStrings.DecodeString(88372) + header.Flags + EncodedStrings.DecodeString(20795) + header.Sequence + EncodedStrings.DecodeString(20795) + header.Reserved);
            // The same pair of strings is chosen by each yes/no test below: 88469 when the
            // condition holds and 88458 when it fails.
            writer.WriteLine(EncodedStrings.DecodeString(88403) + (header.Crc % 4 == 0 ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));

            // Copies info and adds Revision and Id read from rawData at 156 and 158, so rawData
            // must hold at least 162 bytes at this point.
            var record = new ParameterRecord()
            {
                Header = info.Header,
                Data = info.Data,
                Position = info.Position,
                Size = info.Size,
                Count = info.Count,
                Capacity = info.Capacity,
                Scale = info.Scale,
                Precision = info.Precision,
                Exponent = info.Exponent,
                Decimals = info.Decimals,
                Shift = info.Shift,
                Sign = info.Sign,
                Alignment = info.Alignment,
                ValueType = info.ValueType,
                Padding = info.Padding,
                Checksum = info.Checksum,
                Version = info.Version,
                Revision = BitConverter.ToUInt16(rawData, 156),
                Id = BitConverter.ToUInt32(rawData, 158)
            };

            // Only Broadcast and Direct go on; any other mode writes its numeric code and stops.
            switch (record.ValueType)
            {
            case LinkMode.Broadcast:
                writer.WriteLine(EncodedStrings.DecodeString(88597));
                break;
            case LinkMode.Direct:
                writer.WriteLine(EncodedStrings.DecodeString(88654));
                break;
            default:
                writer.WriteLine(EncodedStrings.DecodeString(88478) + (byte)record.ValueType);
                return;
            }

            if (!block.Equals(record.Data))
            {
                writer.WriteLine(EncodedStrings.DecodeString(88717));
                return;
            }
            // Reference comparison: it holds only when valueChars is the same array object as the
            // block's buffer.
            if (valueChars != block.ValueBuffer)
            {
                writer.WriteLine(EncodedStrings.DecodeString(88808));
                return;
            }

            // Each buffer is printed up to its first '\0', and the suffix shows whether non-null
            // characters follow it; for "ab\0c", "ab" is printed and valueRest is 3.
            int valueEnd = Array.IndexOf(block.ValueBuffer, '\0');
            if (valueEnd < 0) valueEnd = block.ValueBuffer.Length;
            int valueRest = Array.FindIndex(block.ValueBuffer, valueEnd, c => c != '\0');
            writer.Write(EncodedStrings.DecodeString(88879));
            writer.Write(valueChars, 0, valueEnd);
            writer.Write(valueRest != -1 ? EncodedStrings.DecodeString(88892) : EncodedStrings.DecodeString(51405));

            int nameEnd = Array.IndexOf(block.NameBuffer, '\0');
            if (nameEnd < 0) nameEnd = block.NameBuffer.Length;
            int nameRest = Array.FindIndex(block.NameBuffer, nameEnd, c => c != '\0');
            writer.Write(EncodedStrings.DecodeString(88975));
            writer.Write(block.NameBuffer, 0, nameEnd);
            writer.Write(nameRest != -1 ? EncodedStrings.DecodeString(88892) : EncodedStrings.DecodeString(51405));

            int dataEnd = Array.IndexOf(block.DataBuffer, '\0');
            if (dataEnd < 0) dataEnd = block.DataBuffer.Length;
            int dataRest = Array.FindIndex(block.DataBuffer, dataEnd, c => c != '\0');
            writer.Write(EncodedStrings.DecodeString(88998));
            writer.Write(block.DataBuffer, 0, dataEnd);
            writer.Write(dataRest != -1 ? EncodedStrings.DecodeString(88892) : EncodedStrings.DecodeString(51405));

            writer.WriteLine(EncodedStrings.DecodeString(89021) + block.Sequence);
            writer.WriteLine(EncodedStrings.DecodeString(89036) + block.Checksum);
            writer.WriteLine(EncodedStrings.DecodeString(89059) + block.Length);
            writer.WriteLine(EncodedStrings.DecodeString(89082) + block.Flags + EncodedStrings.DecodeString(6805) + block.Status);
            writer.WriteLine(EncodedStrings.DecodeString(89099) + block.Mode);

            // Holds up to six TextBuffer chars plus one slot that is never printed; a shorter
            // buffer prints trailing '\0' chars.
            var text = new char[7];
            Array.Copy(block.TextBuffer, text, block.TextBuffer.Length);
            writer.Write(EncodedStrings.DecodeString(89140));
            writer.WriteLine(text, 0, text.Length - 1);
            // Stops when the loaded entry count no longer equals the record's Position.
            if (entryCount != record.Position)
            {
                writer.WriteLine(EncodedStrings.DecodeString(89167));
                return;
            }
            writer.WriteLine(entryCount + EncodedStrings.DecodeString(89238));

            writer.WriteLine(EncodedStrings.DecodeString(89273) + record.Scale);
            writer.WriteLine(EncodedStrings.DecodeString(89280) + record.Precision);
            writer.WriteLine(EncodedStrings.DecodeString(89287) + record.Exponent);
            writer.WriteLine(EncodedStrings.DecodeString(89294) + record.Decimals);
            writer.WriteLine(EncodedStrings.DecodeString(89301) + record.Shift);
            writer.WriteLine(EncodedStrings.DecodeString(89308) + record.Sign);
            writer.WriteLine(EncodedStrings.DecodeString(89315) + record.Alignment);

            //magic check
            if (bitStream[0] != rawData[(int)record.Capacity]
                || offsetData[0] != rawData[(int)record.Count]
                || offsetBits != record.Padding
                || tree[0] != BitConverter.ToUInt16(rawData, (int)record.Checksum)
                || leafCount != record.Version
                || (entryCount > 0 && index[0] != BitConverter.ToInt32(rawData, (int)record.Size)))
            {
                // Reached when a table's first element differs from rawData at its recorded
                // offset, or when offsetBits or leafCount differ from the record; with zero
                // entries the index is skipped.
                writer.WriteLine(EncodedStrings.DecodeString(89352));
                return;
            }
            writer.WriteLine(EncodedStrings.DecodeString(89449) + (record.Size % 4 == 0 ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
            switch (record.ValueType)
            {
            case LinkMode.Broadcast:
                // Unsigned subtraction, so the test holds only for Size 162 to 165 (156 to 159 for
                // Direct); a Size of 161 wraps to 4294967295 and fails.
                writer.WriteLine(EncodedStrings.DecodeString(89688) + (record.Size - 162u < 4u ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
                break;
            case LinkMode.Direct:
                writer.WriteLine(EncodedStrings.DecodeString(89688) + (record.Size - 156u < 4u ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
                break;
            default:
                writer.WriteLine(EncodedStrings.DecodeString(89542));
                return;
            }
            // Holds when the bit stream begins right after the index, at Size plus four bytes per
            // entry.
            writer.WriteLine(EncodedStrings.DecodeString(89820) + ((long)record.Capacity == (long)record.Size + 4 * entryCount ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
            writer.WriteLine(EncodedStrings.DecodeString(89941) + record.Capacity);
            // This test and the one at Count < Checksum check the layout order: bit stream, then
            // offsets, then tree.
            writer.WriteLine(EncodedStrings.DecodeString(89974) + (record.Capacity < record.Count ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
            writer.WriteLine(offsetBits + EncodedStrings.DecodeString(90083));
            writer.WriteLine(EncodedStrings.DecodeString(90118) + (record.Checksum % 2 == 0 ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
            writer.WriteLine(EncodedStrings.DecodeString(90191) + (record.Count < record.Checksum ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
            if (direction != 0)
            {
                writer.WriteLine(EncodedStrings.DecodeString(90312));
                return;
            }
            if (record.ValueType == LinkMode.Broadcast)
            {
                writer.WriteLine(EncodedStrings.DecodeString(90466) + record.Revision + EncodedStrings.DecodeString(90487));
                writer.WriteLine(EncodedStrings.DecodeString(90504) + (record.Id % 4 == 0 ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
                writer.WriteLine(EncodedStrings.DecodeString(90567) + (record.Checksum < record.Id ? EncodedStrings.DecodeString(88469) : EncodedStrings.DecodeString(88458)));
                writer.WriteLine(EncodedStrings.DecodeString(90658));
                // Revision rows of 8 bytes each, starting at record.Id.
                var entries = new IndexEntry[record.Revision];
                for (int i = 0; i < record.Revision; i++)
                {
                    var entry = new IndexEntry()
                    {
                        Character = BitConverter.ToUInt32(rawData, (int)record.Id + i * 8),
                        Offset = BitConverter.ToUInt32(rawData, (int)record.Id + i * 8 + 4)
                    };
                    entries[i] = entry;
                }
                int total = 0;
                for (int i = 0; i < record.Revision; i++)
                {
                    writer.Write((char)entries[i].Character);
                    writer.WriteLine(EncodedStrings.DecodeString(90713) + entries[i].Character + EncodedStrings.DecodeString(90720));
                    total += 8;
                    // Copies rawData from the entry's offset to the end. The first two bytes set
                    // the listed length: with opData[0] = 10 and opData[1] = 4, opCount is 3 + 2 *
                    // 4 = 11.
                    byte[] opData = new byte[rawData.Length - entries[i].Offset];
                    Array.Copy(rawData, (int)entries[i].Offset, opData, 0, (int)(rawData.Length - entries[i].Offset));
                    int opCount = 3 + (opData[0] > 8 ? 2 : 1) * opData[1];
                    writer.Write(opCount);
                    writer.WriteLine(EncodedStrings.DecodeString(90725));
                    for (int j = 0; j < opCount; j++)
                    {
                        writer.WriteLine((int)opData[j]);
                        if (j < opCount - 1)
                        {
                            writer.Write(EncodedStrings.DecodeString(60982));
                        }
                    }
                    writer.WriteLine("");
                    // total adds 8 bytes per table row plus each row's listed byte count.
                    total += opCount;
                }
                writer.WriteLine(EncodedStrings.DecodeString(90742) + total + EncodedStrings.DecodeString(30784));
            }
        }
        #endregion

        /// <summary>
        /// An entry's range runs from its own offset to the next entry's. With offsetBits 20 and
        /// entry 3, start comes from bits 60 to 79 and end from bits 80 to 99, each masked to 20
        /// bits.
        /// </summary>
        private void GetBitRange(int entry, ref uint start, ref uint end)
        {
            if (offsetBits == 32 && bitOffsets != null)
            {
                start = bitOffsets[entry];
                end = bitOffsets[entry + 1];
            }
            else
            {
                // The mask is built as a ulong, so offsetBits 32 gives 0xFFFFFFFF without the
                // shift wrapping.
                start = (uint)((ulong)ReadBits(offsetBits * entry) & (1uL << offsetBits) - 1);
                end = (uint)((ulong)ReadBits(offsetBits * (entry + 1)) & (1uL << offsetBits) - 1);
            }
        }

        /// <summary>
        /// Reads up to 32 bits of offsetData starting at bitPosition, least significant byte first,
        /// with bytes past the array's end read as zero.
        /// </summary>
        private uint ReadBits(int bitPosition)
        {
            var byteIndex = bitPosition / 8;
            var shift = bitPosition & 7;
            byte[] array = offsetData;
            // + and | are mixed here, but each byte sits in its own 8-bit lane, so the result is
            // the plain little-endian value of up to four bytes.
            var value = (uint)(array[byteIndex] + ((byteIndex + 1 < array.Length) ? (array[byteIndex + 1] << 8) : 0) | ((byteIndex + 2 >= array.Length) ? 0 : (array[byteIndex + 2] << 16)) + ((byteIndex + 3 >= array.Length) ? 0 : (array[byteIndex + 3] << 24)));
            value >>= shift;
            // After the shift only 32 - shift bits remain; shifts from 2 to 7 fill the top bits
            // from the fifth byte. For example, bitPosition 60 gives byteIndex 7, shift 4, and
            // byte 11 supplies the top 4 bits.
            if (shift > 1)
            {
                value |= (uint)((byteIndex + 4 >= array.Length) ? 0 : (array[byteIndex + 4] << 32 - shift));
            }
            return value;
        }
    }
}
