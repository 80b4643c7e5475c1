namespace GARDEZO.Core.Common.File
{
    /// <summary>
    /// The whole file content is exposed as one byte array.
    /// </summary>
    public interface IBinaryFile
    {
        /// <summary>
        /// Access the file content as byte[].
        /// </summary>
        byte[] AsBinary { get; }
    }
}
