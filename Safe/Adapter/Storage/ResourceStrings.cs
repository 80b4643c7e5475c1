/*
 * Loads a byte table from an embedded manifest resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings from it by byte offset. The resource name is Base64-decoded to
 * UTF-8 text before the lookup. ResourceDecoder skips a header and may invert every byte before
 * the table is stored.
 */
namespace Safe.Adapter.Storage
{
    #region Using Directives

    using global::Safe.Adapter.File;
    using global::Safe;
    using global::System.Linq;
    using global::System.Xml;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Text;

    #endregion Using Directives

    internal class ResourceStrings
    {
        internal static byte[] StringBlob;

        static ResourceStrings()
        {
            if (StringBlob == null)
            {
                var resourceName = "U2FmZS5BZGFwdGVyLkZpbGUk";
                var nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

                var resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);

                StringBlob = resourceStream == null ? null : ResourceDecoder.ReadInvertedBytes(97L, resourceStream);
            }
        }

        internal static string GetString(int index)
        {
            // Without the table, callers get a placeholder of "#" plus the offset instead of text.
            if (StringBlob == null) return "#" + index;
            int length = 0;
            // The prefix takes one, two or four bytes, chosen by the top bits of its first byte:
            // top bit clear gives a 7-bit length, 10 gives 14 bits over two bytes, and 11 gives 30
            // bits over four. For example, bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258.
            if ((StringBlob[index] & 0x80) == 0)
            {
                length = StringBlob[index++];
            }
            else if ((StringBlob[index] & 0x40) == 0)
            {
                length = (StringBlob[index++] & ~0x80) << 8;
                length |= StringBlob[index++];
            }
            else
            {
                length = (StringBlob[index++] & ~0xC0) << 24;
                length |= StringBlob[index++] << 16;
                length |= StringBlob[index++] << 8;
                length |= StringBlob[index++];
            }

            if (length < 1)  return string.Empty;;

            // The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16 code
            // units starting just past the prefix.
            var text = System.Text.Encoding.Unicode.GetString(StringBlob, index, length);
            return text;
        }
    }

    internal class ResourceDecoder
    {
        internal static byte[] ReadInvertedBytes(long key, object resource)
        {
            var stream = resource as System.IO.Stream;

            // Skips three header bytes; the loop runs for i = 1, 2, 3.
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            // The fourth byte is a flag byte and is complemented before testing. If bit 0x20 of
            // the complement is set, every remaining byte is inverted.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // Using Length and Position requires a seekable stream; everything after the header
            // goes into one array.
            var data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            
            if ((flags & 0x20) != 0)
            {
                for(int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            return data;
        }
    }
}
