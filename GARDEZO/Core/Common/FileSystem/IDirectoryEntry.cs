namespace GARDEZO.Core.Common.FileSystem
{
    /// <summary>
    /// Attributes of a <see cref="IDirectoryEntry"/>.
    /// </summary>
    [System.Flags]
    public enum DirectoryEntryAttribute
    {
        Read = 8,
        Hidden = 1,
        Write = 2,
        Directory = 4
    }

    /// <summary>
    /// Entry in the IDirectory...
    /// </summary>
    public interface IDirectoryEntry
    {
        string Name { get; }
        uint Size { get; }
        /// <summary>
        /// Size is unsigned 32-bit, so one entry reports at most about 4 GB.
        /// </summary>
        DirectoryEntryAttribute Attribute { get; }
    }
}
