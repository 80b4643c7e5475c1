using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Transport.FC.FileSystem;

namespace App
{
	/// <summary>
	/// Exposes a transferred file header as a directory entry for the generic file system
	/// interface.
	/// </summary>
	internal class FileHeaderEntry : IDirectoryEntry
    {
        private readonly IFileHeader header;

        public FileHeaderEntry(IFileHeader header)
        {
            this.header = header;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return header.Name; }
        }

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public uint Size
        {
            get { return header.Size; }
        }

        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <value>The attribute.</value>
        public DirectoryEntryAttribute Attribute
        {
            // Every entry is reported as readable, whatever the header holds.
            get { return DirectoryEntryAttribute.Read; }
        }
    }
}
