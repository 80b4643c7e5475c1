namespace App
{
	using GARDEZO.Core.Common.Cache;
	using GARDEZO.Core.Common.Reference;

	/// <summary>
	/// KeyValue a key/value pair
	/// </summary>
	/// <typeparam name="TKeyType">Class of the key type</typeparam>
	/// <typeparam name="TValueType">Class of the value type</typeparam>
	public class CacheKeyValuePair<TKeyType, TValueType> : IKeyValuePair<TKeyType, TValueType>
	{
		/// <summary>
		/// Backing field for Key
		/// </summary>
		private TKeyType m_Key;
		
		/// <summary>
		/// Backing field for Value
		/// </summary>
		private TValueType m_Value;

		/// <summary>
		/// Initializes a new instance of the CacheKeyValuePair class
		/// </summary>
		/// <param name="key">Key of the item</param>
		/// <param name="value">Value of the item</param>
		internal CacheKeyValuePair(TKeyType key, TValueType value)
		{
			// Key and Value can only be set here, so a pair cannot change once built.
			this.Key = key;
			this.Value = value;
		}

		/// <summary>
		/// Gets or sets the key of the item, must be unique across the collection
		/// </summary>
		public TKeyType Key
		{
			// The key is meant to be unique across the collection; nothing in this class enforces
			// that.
			get 
			{ 
				return this.m_Key; 
			}

			private set 
			{ 
				this.m_Key = value; 
			}
		}

		/// <summary>
		/// Gets or sets the value of the item
		/// </summary>
		public TValueType Value
		{
			get 
			{ 
				return this.m_Value; 
			}

			private set 
			{ 
				this.m_Value = value; 
			}
		}
	}
}
