using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Common.Cache
{
    /// <summary>
    /// Factory to create strongly typed caches.
    /// </summary>
    /// <seealso cref="IDataCache{TKey,TValue}"/>
    /// <seealso cref="IReference"/>
    /// <seealso cref="IFcReference"/>
    /// <seealso cref="IMtrReference"/>
    /// <seealso cref="IMtReference"/>
    /// <seealso cref="IMtlReference"/>
    public interface IDataCacheFactory
    {
        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for Hmi-References (<see cref="IReference"/>)
        /// </summary>
        IDataCache<IReference, TValue> CreateReferenceCache<TValue>();

        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for Fc-References (<see cref="IFcReference"/>)
        /// </summary>
        IDataCache<IFcReference, TValue> CreateFcCache<TValue>();
        
        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for Mtr-References (<see cref="IMtrReference"/>
        /// </summary>
        IDataCache<IMtrReference, TValue> CreateMtrCache<TValue>();
        
        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for Mt-References (<see cref="IMtReference"/>)
        /// </summary>
        IDataCache<IMtReference, TValue> CreateMtCache<TValue>();

        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for Mtl-References (<see cref="IMtlReference"/>)
        /// </summary>
        IDataCache<IMtlReference, TValue> CreateMtlCache<TValue>();

        /// <summary>
        /// Create a <see cref="IDataCache{TKey,TValue}"/> for any specific type
        /// </summary>
        IDataCache<TKey, TValue> CreateCache<TKey, TValue>();
    }
}
