/*
 * Keeps values in a dictionary with a last-access time for each and, once the count exceeds the
 * maximum, removes the least recently used fraction mPad of them. TryGetValue refreshes an item's
 * time on each hit, and Add purges before inserting. Both lock on the cache instance.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {

    // a simple dictionary cache, dumps 20% when max exceeded
    public class Cache<TKey,TVal> {

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int mMax = 1000;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private double mPad = 0.2;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dictionary<TKey, CacheItem> mDic = new Dictionary<TKey, CacheItem>();

        /// <summary>
        /// maxItems replaces the 1000 that the field initializer set.
        /// </summary>
        public Cache(int maxItems = 1000) {
            mMax = maxItems;
        }

        // retrieve from the cache, updates access time
        public bool TryGetValue(TKey key, out TVal value) {
            lock (this) {
                CacheItem item = null;
                mDic.TryGetValue(key, out item);
                if (item != null) {
                    // Refreshing the time on each hit keeps frequently read items out of the
                    // oldest entries that Purge removes.
                    item.mLast = DateTime.Now;
                    value = item.mVal;
                    return true;
                }
                else {
                    value = default(TVal);
                    return false;
                }
            }
        }

        // add a value, maybe purge
        public void Add(TKey key, TVal value) {
            // Purge runs before the insert, so the count can reach max + 1. With max 1000, the Add
            // that makes 1001 items does not purge. The next Add removes 200 items, leaving 801,
            // then inserts to reach 802.
            Purge();
            lock (this) {
                // Indexer assignment replaces an existing key's value and resets its time instead
                // of throwing on a duplicate.
                mDic[key] = new CacheItem(value);
            }
        }

        public void Purge() {
            if (mDic.Count > mMax) {
                lock (this) {
                    List<KeyValuePair<TKey, CacheItem>> lst = new List<KeyValuePair<TKey, CacheItem>>();
                    foreach (KeyValuePair<TKey, CacheItem> kv in mDic) {
                        lst.Add(kv);
                    }
                    // Sorts by last access, oldest first, so the first num entries in lst are the
                    // least recently touched.
                    lst.Sort((a, b) => { return a.Value.mLast.CompareTo(b.Value.mLast); });
                    // The cast truncates: 1001 * 0.2 = 200.2 gives 200, while any count below 5
                    // gives 0 and removes nothing.
                    int num = (int)(mDic.Count * mPad);
                    for (int i = 0; i < num; i++) {
                        mDic.Remove(lst[i].Key);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a value with its last-access time, which is stamped at creation and refreshed by
        /// TryGetValue.
        /// </summary>
        private class CacheItem {
            public TVal mVal;
            public DateTime mLast;
            public CacheItem(TVal val) {
                mVal = val;
                mLast = DateTime.Now;
            }
        }
    }
}
