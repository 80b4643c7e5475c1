/*
 * A frame has a type byte, data bytes, a uint checksum and a byte array form.
 */
namespace GARDEZO.Core.Transport.Mboot.Protocol
{
    public interface IBaseFrame
    {
        byte Type { get; }

        byte[] Data { get; }

        uint Checksum { get; }

        byte[] GetFrameAsByteArray();
    }
}
