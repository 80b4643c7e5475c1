using System;
using System.Reflection;
using System.Text;

namespace Archive
{
  /// <summary>
  /// Provides access to the strings stored in the embedded resource table.
  /// </summary>
  internal class ResourceStrings
  {
    /// <summary>
    /// The decoded resource table.
    /// </summary>
    internal static readonly byte[] Data;

    /// <summary>
    /// Runs once per AppDomain. The manifest resource name is stored Base64-encoded and is turned
    /// back into UTF-8 text before the lookup.
    /// </summary>
    static ResourceStrings()
    {
      if (Data == null)
      {
        string resourceName = "VXRpbHMuQWRhcHRlci5BcmNoaXZlJA==";
        byte[] nameBytes = Convert.FromBase64String(resourceName);
        resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
        var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        Data = resourceStream == null ? null : ResourceDecoder.Unpack(97L, resourceStream);
      }
    }

    /// <summary>
    /// Returns the string stored at the specified offset of the resource table.
    /// </summary>
    /// <param name="index">The offset of the string entry.</param>
    /// <returns>Returns the stored string.</returns>
    internal static string GetString(int index)
    {
      // The index is a byte offset into the table, not a string number. The length prefix is one
      // byte if the top bit is clear (0–127). It is two bytes if the top bits are 10 (15-bit
      // length) and four bytes if they are 11 (30-bit length). For example, 0x81 0x02 gives 258
      // bytes.
      if (Data == null) return "#" + index;
      int length;
      byte lead = Data[index];
      if ((lead & 0x80) == 0)
      {
        length = lead;
        index += 1;
      }
      else if ((lead & 0x40) == 0)
      {
        length = ((lead & 0x7F) << 8) | Data[index + 1];
        index += 2;
      }
      else
      {
        length = ((lead & 0x3F) << 24)
          | (Data[index + 1] << 16)
          | (Data[index + 2] << 8)
          | Data[index + 3];
        index += 4;
      }

      if (length < 1)
      {
        return string.Empty;
      }

      // The length counts bytes of UTF-16 text, so 258 bytes decode to 129 characters.
      return string.Intern(Encoding.Unicode.GetString(Data, index, length));
    }
  }
}
