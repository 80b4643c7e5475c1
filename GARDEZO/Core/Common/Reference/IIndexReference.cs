/*
 * Addresses a variable by index and slot, flagging system indices.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IIndexReference
    {
        short Index { get; }
        byte Slot { get; }
        bool IsSystemIndex { get; }
    }
}
