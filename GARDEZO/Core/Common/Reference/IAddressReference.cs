/*
 * Read-only contracts for a three-part address made of device, node and module numbers, plus a
 * variant that adds an index.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IAddressReference
    {
        ushort AddressDevice { get; }
        ushort AddressNode { get; }
        ushort AddressModule { get; }
    }
    public interface IAddressWithIndexReference : IAddressReference
    {
        ushort AddressIndex { get; }
    }
}
