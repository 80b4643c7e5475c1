using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace App.SafetyConfig
{
    /// <summary>
    /// Reads strings out of an embedded assembly resource.
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Runs once per application domain, before the first use of ReadString, so Data is filled
        /// before any lookup.
        /// </summary>
        static StringTable()
        {
            if (Data == null)
            {
                const string resourceName = "U2FmZS5Db3JlJA==";
                var r = Convert.FromBase64String(resourceName);
                var name = Encoding.UTF8.GetString(r, 0, r.Length);
                Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                // The first argument is not used by Decompress.
                Data = ResourceDecoder.Decompress(0, s);
            }
        }

        /// <summary>
        /// Returns a string located in an embedded assembly resource.
        /// </summary>
        /// <param name="offset">Offset.</param>
        /// <returns>String out of an embedded assembly resource.</returns>
        internal static string ReadString(int offset)
        {
            // first byte 0-7F as single byte value length of string,
            // 80-BF as two byte number with highest bit masked off, and,
            // C0-FF as four byte number with highest two bits masked off,
            // any additional bytes stream as UTF-16-encoded string
            int length = 0;
            // Prefix 0x00-0x7F: the length is this single byte, so at most 127 bytes.
            if ((Data[offset] & 0x80) == 0)
            {
                length = Data[offset];
                offset++;
            }
            else if ((Data[offset] & 0x40) == 0)
            {
                // Prefix 0x80-0xBF: 14-bit length, e.g. bytes 0x81 0x02 give (0x01 << 8) | 0x02 =
                // 258.
                length = (Data[offset] & ~0x80) << 8;
                length |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                // Prefix 0xC0-0xFF: 30-bit length taken from four bytes, most significant first.
                length = (Data[offset] & ~0xC0) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            // A zero length returns String.Empty without reading any string bytes.
            if (length < 1)
            {
                return String.Empty;
            }
            // The length counts bytes, not characters, so 258 bytes decode to 129 UTF-16
            // characters.
            string str = Encoding.Unicode.GetString(Data, offset, length);
            // Interning makes repeated reads of the same offset share one string instance.
            return String.Intern(str);
        }

        internal static byte[] Data;
    }

    /// <summary>
    /// Reads an embedded resource and inverts its bytes when the header asks for it.
    /// </summary>
    internal class ResourceDecoder
    {
        /// <summary>
        /// The first header byte is stored inverted; after inversion, bit 0x20 set means every
        /// payload byte is stored inverted too.
        /// </summary>
        internal static byte[] Decompress(sbyte name, Stream stream)
        {
            byte info = (byte)stream.ReadByte();
            info = (byte)~info;
            // Skips the other two header bytes, so the payload starts at the fourth byte of the
            // stream.
            for (int i = 1; i < 3; i++)
            {
                var discardedByte = stream.ReadByte();
            }
            // Sized from the remaining stream length, so the stream must support Length and
            // Position.
            var image = new byte[stream.Length - stream.Position];
            var len = stream.Read(image, 0, image.Length);
            if ((info & 0x20) != 0)
            {
                for (int z = 0; z < image.Length; z++)
                {
                    image[z] = (byte)~image[z];
                }
            }
            return image;
        }
    }
}
