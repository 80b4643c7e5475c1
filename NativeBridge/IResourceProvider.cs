/*
 * Opens a resource stream by relative path and ResourceKind, optionally with a CompressionLevel.
 */
namespace NativeBridge
{
    using System.IO;

    public interface IResourceProvider
    {
        Stream OpenResource(
            string relativePath
            , ResourceKind kind
            , CompressionLevel compressionLevel);

        Stream OpenResource(string relativePath, ResourceKind kind);
    }
}
