/*
 * Read-only key and value, as returned by IDataCache.GetKeyValuePairs.
 */
namespace GARDEZO.Core.Common.Cache
{
    public interface IKeyValuePair<TKey, TValue>
    {
        TKey Key { get; }
        TValue Value { get; }
    }
}
