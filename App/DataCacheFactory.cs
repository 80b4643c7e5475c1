/*
 * Creates dictionary-backed data caches keyed by the different reference kinds, giving each cache
 * the matching key comparer and the factory's logger. Each Create call returns a new, separate
 * cache, while the comparer instances are shared by every cache of their kind.
 */
using GARDEZO.Core.Common.Cache;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;

namespace App
{
	/// <summary>
	/// aggregates caches
	/// </summary>
	public class DataCacheFactory : IDataCacheFactory
	{
		private readonly ILogger logger;
		/// <summary>
		/// Comparers are built once per factory and reused by every cache of the matching key type,
		/// not created per call.
		/// </summary>
		private readonly MtReferenceComparer mtComparer = new MtReferenceComparer();
		private readonly MtrReferenceComparer mtrComparer = new MtrReferenceComparer();
		private readonly MtlReferenceComparer mtlComparer = new MtlReferenceComparer();
		private readonly ReferenceComparer refComparer = new ReferenceComparer();
		private readonly FcReferenceComparer fcComparer = new FcReferenceComparer();

		public DataCacheFactory(ILogger logger)
		{
			this.logger = logger;
		}

		public IDataCache<IReference, TValue> CreateReferenceCache<TValue>()
		{
			return new DictionaryDataCache<IReference, TValue>(this.logger, refComparer);
		}

		public IDataCache<IFcReference, TValue> CreateFcCache<TValue>()
		{
			return new DictionaryDataCache<IFcReference, TValue>(this.logger, fcComparer);
		}

		public IDataCache<IMtrReference, TValue> CreateMtrCache<TValue>()
		{
			return new DictionaryDataCache<IMtrReference, TValue>(this.logger, mtrComparer);
		}

		public IDataCache<IMtReference, TValue> CreateMtCache<TValue>()
		{
			return new DictionaryDataCache<IMtReference, TValue>(this.logger, mtComparer);
		}

		public IDataCache<IMtlReference, TValue> CreateMtlCache<TValue>()
		{
			return new DictionaryDataCache<IMtlReference, TValue>(this.logger, mtlComparer);
		}
		
		public IDataCache<TKey, TValue> CreateCache<TKey, TValue>()
		{
			// The general-purpose cache gets no comparer, so key matching for an arbitrary TKey is
			// left to DictionaryDataCache.
			return new DictionaryDataCache<TKey, TValue>(this.logger, null);
		}
	}
}
