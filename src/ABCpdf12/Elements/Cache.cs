/*
 * Keeps a bounded key-value map in which each entry records when it was stored or last read.
 * Lookups refresh that time. Each Add first trims the map if it holds more than the limit,
 * dropping the least recently used fifth of the entries.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class Cache<TKey, TVal>
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int
			maximumItems = 1000;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double
			removalFactor = 0.2;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<TKey, CacheItem> dictionary = new Dictionary<TKey, CacheItem>();
		public Cache(int maxItems = 1000)
		{
			maximumItems = maxItems;
		}
		public bool TryGetValue(TKey key, out TVal value)
		{
			lock (this)
			{
				CacheItem found = null;
				dictionary.TryGetValue(key, out found);
				if (found != null)
				{
					// Refreshing the time on a hit keeps entries that are read often from being
					// evicted.
					found.when = DateTime.Now;
					value = found.value;
					return true;
				}
				else
				{
					value = default(TVal);
					return false;
				}
			}
		}
		public void Add(TKey key, TVal value)
		{
			Purge();
			lock (this)
			{
				// The indexer replaces a duplicate key instead of throwing, and resets that
				// entry's time.
				dictionary[key] = new CacheItem(value);
			}
		}
		public void Purge()
		{
			if (dictionary.Count <= maximumItems) return;
			lock (this)
			{
				// With 1001 entries, 1001 × 0.2 = 200.2, which truncates to 200 removals.
				int
					count = (int)(dictionary.Count * removalFactor),
					ii;
				List<KeyValuePair<TKey, CacheItem>>
					items = new List<KeyValuePair<TKey, CacheItem>>();
				foreach (KeyValuePair<TKey, CacheItem> item in dictionary)
				{
					items.Add(item);
				}
				// Sorting in ascending order puts the oldest times first, so the loop removes
				// them.
				items.Sort((a, b) => { return a.Value.when.CompareTo(b.Value.when); });
				for (ii = 0; ii < count; ii++)
				{
					dictionary.Remove(items[ii].Key);
				}
			}
		}
		private sealed class CacheItem
		{
			public TVal
				value;
			public DateTime
				when;
			public CacheItem(TVal v)
			{
				value = v;
				when = DateTime.Now;
			}
		}
	}
}
