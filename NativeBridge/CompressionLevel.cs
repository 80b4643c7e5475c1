/*
 * Compression choices numbered from one; zero, the default value, names no member.
 */
namespace NativeBridge
{
    public enum CompressionLevel
    {
        Fastest = 1,

        Optimal = 2,

        NoCompression = 3,
    }
}
