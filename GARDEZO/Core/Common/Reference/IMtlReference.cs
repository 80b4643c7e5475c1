/*
 * Module and table reference narrowed to one language, used as the table cache key.
 */
namespace GARDEZO.Core.Common.Reference
{
    public interface IMtlReference : IMtReference
    {
        short Language { get; }
    }
}
