/*
 * A key-value cache backed by a Dictionary, where every read and write is serialized on one lock
 * object. Adding never overwrites, so a key already present keeps its first value. Reading a
 * missing key returns default(TValue) rather than throwing, which means a missing entry looks the
 * same as a stored default. Both enumeration methods copy the entries while holding the lock and
 * return the copy, so callers can iterate while other threads change the cache.
 */
using System.Collections.Generic;
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;

namespace App
{
    public class DictionaryDataCache<TKey, TValue> : IDataCache<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> entries;
        private readonly ILogger logger;

        /// <summary>
        /// A null comparer falls back to the key type's default equality.
        /// </summary>
        public DictionaryDataCache(ILogger logger, IEqualityComparer<TKey> comparer = null)
        {
            this.logger = logger;
            entries = comparer != null
                ? new Dictionary<TKey, TValue>(comparer)
                : new Dictionary<TKey, TValue>();
        }

        private readonly object syncRoot = new object();

        public TValue GetValueFromCache(TKey key)
        {
            lock (syncRoot)
            {
                // The ContainsKey and indexer lookups both run under the lock, so no other thread
                // can remove the key between them.
                if (entries.ContainsKey(key))
                {
                    return entries[key];
                }
            }
            return default(TValue);
        }

        public void AddValueToCache(TKey key, TValue value)
        {
            lock (syncRoot)
            {
                // A duplicate key is ignored without logging. To replace a value, clear the key
                // first.
                if (!entries.ContainsKey(key))
                {
                    entries.Add(key, value);
                    logger.DebugWithFormat(EncodedStrings.DecodeString(73622), typeof (TValue), key.ToString());
                }
            }
        }

        public void ClearValueFromCache(TKey key)
        {
            lock (syncRoot)
            {
                if (entries.ContainsKey(key))
                {
                    // The removal is logged before the entry is deleted, and only when the key was
                    // present.
                    logger.DebugWithFormat(EncodedStrings.DecodeString(73699), typeof (TValue),
                        key.ToString());
                    entries.Remove(key);
                }
            }
        }

        public void ClearValuesFromCache()
        {
            lock (syncRoot)
            {
                entries.Clear();
            }
        }

        public IEnumerable<TValue> GetCachedValues()
        {
            lock (syncRoot)
            {
                return new List<TValue>(entries.Values);
            }
        }

        public IEnumerable<IKeyValuePair<TKey, TValue>> GetKeyValuePairs()
        {
            var local = new List<IKeyValuePair<TKey, TValue>>();
            lock (syncRoot)
            {
                foreach (var key in entries.Keys)
                {
                    local.Add(new CacheKeyValuePair<TKey, TValue>(key, entries[key]));
                }
            }
            return local;
        }

        /// <summary>
        /// Dispose only empties the dictionary, and the instance stays usable afterwards.
        /// </summary>
        public void Dispose()
        {
            ClearValuesFromCache();
        }
    }
}
