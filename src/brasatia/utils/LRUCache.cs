/*
 * Holds up to maxSize entries and evicts the least recently added key when an add pushes the count
 * over the limit; lookups do not change that order.
 */
using System.Collections.Generic;

namespace brasatia.utils
{
	class LRUCache<K, V>
	{
		private int _maxSize;
		private Dictionary<K, V> _cache = new Dictionary<K, V>();
		private List<K> _LRUList = new List<K>();
		
		public LRUCache(int maxSize)
		{
			_maxSize = maxSize;
		}
		
		public void add(K key, V value)
		{
			_cache[key] = value;
			// Re-adding a key moves it to the end of the order. For example, with maxSize 2,
			// adding a, b, a, c evicts b.
			_LRUList.Remove(key);
			_LRUList.Add(key);
			
			if (_cache.Count > _maxSize)
			{
				removeOldestElement();
			}
		}
		
		private void removeOldestElement()
		{
			K key = _LRUList[0];
			_cache.Remove(key);
			_LRUList.RemoveAt(0);
		}
		
		public V get(K key)
		{
			V result;
			if (!_cache.TryGetValue(key, out result))
			{
				// A missing key returns the type's default value.
				return default(V);
			}
			return result;
		}
	}
}
