using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GARDEZO.Core.Common.Cache
{
    /// <summary>
    /// Cache to store a value for an key.
    /// The differenc to a <see cref="Dictionary"/> is that this cache
    /// release memory as needed and should therefore not be used to build a data set but
    /// rather to cache data which can be easily re-loaded
    /// </summary>
    public interface IDataCache<TKey, TValue>
    {
        /// <summary>
        /// Try to retrieves an value from the cache. If there is no cached value for the given key,
        /// <b>null</b> is returned.
        /// </summary>
        /// <param name="key">key to retrieve the value from</param>
        /// <returns>value which is cached or null</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Properties cannot return null if an TValue is a value type, therefore method is used.")]
        TValue GetValueFromCache(TKey key);

        /// <summary>
        /// Removes a value from the cache.
        /// </summary>
        /// <param name="key">key to remove from cache</param>
        void ClearValueFromCache(TKey key);

        /// <summary>
        /// Removes all values from the cache.
        /// </summary>
        void ClearValuesFromCache();

        /// <summary>
        /// Adds a new value to the cache.
        /// </summary>
        /// <param name="key">key to identify the value the value</param>
        /// <param name="value">value to add</param>
        void AddValueToCache(TKey key, TValue value);

        /// <summary>
        /// Returns an <see cref="IEnumerable"/> which can be used to enumerate all cache values.
        /// MUST BE THREAD SAFE!!!
        /// </summary>
        IEnumerable<TValue> GetCachedValues();

        /// <summary>
        /// MUST BE THREAD SAFE!!!
        /// </summary>
        IEnumerable<IKeyValuePair<TKey, TValue>> GetKeyValuePairs();
    }
}
