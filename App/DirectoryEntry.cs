/*
 * Parses one line of directory-listing text into a name, a size and a set of attribute flags,
 * which are exposed as read-only properties.
 */
using System;
using GARDEZO.Core.Common.FileSystem;

namespace App
{
  public class DirectoryEntry : IDirectoryEntry
  {
    // Private variables

    private string name;
    private UInt32 size;
    private DirectoryEntryAttribute attribute;

    // Constructor

    public DirectoryEntry(string directoryEntry)
    {
      // Empty entries are removed, so runs of spaces count as one separator, and a name that
      // contains a space is split into separate tokens.
      string[] entry = directoryEntry.Split(new []{' '}, StringSplitOptions.RemoveEmptyEntries);

      Name = entry[0];
      // The input needs at least two tokens, and the second must be decimal; otherwise indexing or
      // UInt32.Parse throws.
      Size = UInt32.Parse(entry[1]);

      // Each token from the third on is checked letter by letter and the flags are OR-ed together,
      // so "RW" and "R W" both set Read and Write.
      for (int i = 2; i < entry.Length; i++)
      {
        var att = entry[i];

        if (att.Contains("R"))
          Attribute |= DirectoryEntryAttribute.Read;

        if (att.Contains("H"))
          Attribute |= DirectoryEntryAttribute.Hidden;

        if(att.Contains("W"))
          Attribute |= DirectoryEntryAttribute.Write;

        if (att.Contains("D"))
          Attribute |= DirectoryEntryAttribute.Directory;
      }
    }

    // Public properties

    public String Name
    {
      get { return name; }
      private set { name = value; }
    }

    public UInt32 Size
    {
      get { return size; }
      private set { size = value; }
    }

    public DirectoryEntryAttribute Attribute
    {
      get { return attribute; }
      private set { attribute = value; }
    }
  }
}
