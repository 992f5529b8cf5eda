/*
 * Keeps values by key up to about maxItems, each stamped with the time it was last added or read.
 * Add purges before inserting, and a purge acts only when the count is above the limit. When it
 * acts, it removes the least recently used fifth of the items. Reads and writes lock on the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	public class Cache<TKey, TVal> {

		#region A. public/private methods
		
		#region A0. ctor
		public Cache(int maxItems = 1000) {
            this.mMaxItems = maxItems;
		}
		#endregion

		#region A1. TryGetValue(TKey key, out TVal value) -> bool
		public bool TryGetValue(TKey key, out TVal value) {
			lock(this) {
				CacheItem tempV = null;
				this.mItems.TryGetValue(key, out tempV);

				if (tempV != null) {
					// A hit refreshes the timestamp, so items that are read often survive purges.
					tempV.LastAccess = DateTime.Now;
					value = tempV.Data;
					return true;
                } else {
					value = default(TVal);
					return false;
                }
			}
		}

		#endregion

		#region A2. Add(TKey key, TVal value) -> void 
		public void Add(TKey key, TVal value) {

			this.Purge();

			lock(this) {
				// Assigning through the indexer replaces an existing key instead of throwing, and
				// it resets that key's timestamp.
				mItems[key] = new CacheItem(value);
			}
		}
		#endregion

		#region A3. Purge() -> void
		public void Purge() {
			if (this.mItems.Count <= this.mMaxItems) {
				return;
            }

			lock (this) {
				List<KeyValuePair<TKey, CacheItem>> purgeList = new List<KeyValuePair<TKey, CacheItem>>();
				int flushing, count;
				foreach (KeyValuePair<TKey, CacheItem> kvp in this.mItems) {
					purgeList.Add(kvp);
				}
				purgeList.Sort((a, b) => a.Value.LastAccess.CompareTo(b.Value.LastAccess));
				// With the default limit of 1000, an Add at 1000 items skips the purge and leaves
				// 1001. The next Add removes (int)(1001 * 0.2) = 200 oldest items and then
				// inserts, giving 802.
				for (flushing=(int)(this.mItems.Count * this.mPurgeFraction),count=0;count<flushing;count++) {
					this.mItems.Remove(purgeList[count].Key);
                }
            }
        }
		#endregion

		#endregion

		#region B. fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mMaxItems = 1000; //max items in cache

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double mPurgeFraction = 0.2; //how many items we clean at one time

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<TKey, CacheItem> mItems = new Dictionary<TKey, CacheItem>();
		#endregion

		#region C. Private Classes
		
		private class CacheItem {
			public CacheItem(TVal data) {
				this.Data = data;
				this.LastAccess = DateTime.Now;
            }
			public TVal Data = default(TVal);
			public DateTime LastAccess;
        }
		
		#endregion

	} //end class Cache

} //end namespace
