namespace WebAlvetor.ABCpdf13.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// A caching class. A priority queue of dictionary items.
    /// </summary>
    /// <remarks>
    /// The cache will never shrink below a size limit, and passing this limit will purge recently unused items.
    /// </remarks>
    /// <typeparam name="TKey">The dictionary key type.</typeparam>
    /// <typeparam name="TVal">The dictionary value type.</typeparam>
    public class Cache<TKey, TVal>
    {
        /// <summary>
        /// Default maximum number of entries in cache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int maxItems = 1000;

        /// <summary>
        /// The fraction of the cache to purge.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double removeFraction = 0.2;

        /// <summary>
        /// Internal dictionary - use standard .NET API.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Dictionary<TKey, CacheEntry> dict = new Dictionary<TKey, CacheEntry>();

        /// <summary>
        /// Create a cache with a given maximum size.
        /// </summary>
        /// <param name="maxItems">The maximum number of entries.</param>
        public Cache(int maxItems = 1000)
        {
            // No bound is enforced on maxItems. With 0 or less, every Add purges once the
            // dictionary is non-empty.
            this.maxItems = maxItems;
        }

        /// <summary>
        /// Attempt to get the value associated with some key.
        /// </summary>
        /// <param name="key">The entry key.</param>
        /// <param name="value">The value.</param>
        /// <returns>True if the key/value pair was found.</returns>
        public bool TryGetValue(TKey key, out TVal value)
        {
            // The whole lookup and timestamp update happen under one lock, because a read also
            // changes the recency of the entry.
            lock (this)
            {
                CacheEntry entry = null;
                this.dict.TryGetValue(key, out entry);

                if (entry != null)
                {
                    // A hit refreshes LastUsed, so entries that are read often survive a purge.
                    entry.LastUsed = DateTime.Now;
                    value = entry.Value;
                    return true;
                }
                value = default(TVal);
                return false;
            }
        }

        /// <summary>
        /// Add or update an entry in the cache.
        /// </summary>
        /// <param name="key">The entry key.</param>
        /// <param name="value">The value.</param>
        public void Add(TKey key, TVal value)
        {
            // Purging happens before insertion, so the count can go one past maxItems until the
            // next Add.
            Purge();
            lock (this)
            {
                this.dict[key] = new CacheEntry(value);
            }
        }

        /// <summary>
        /// Purge LRU cache entries if necessary.
        /// </summary>
        public void Purge()
        {
            // This count is read without the lock, so concurrent adds may briefly overshoot the
            // limit before a purge sees it.
            if (this.dict.Count <= this.maxItems)
                return;

            lock (this)
            {
                // build entry list
                List<KeyValuePair<TKey, CacheEntry>> list = new List<KeyValuePair<TKey, CacheEntry>>();
                // The entries are copied to a list because the dictionary cannot be modified while
                // it is being enumerated.
                foreach (KeyValuePair<TKey, CacheEntry> item in this.dict)
                    list.Add(item);

                // sort so that least recently used items are at front
                list.Sort((a, b) => a.Value.LastUsed.CompareTo(b.Value.LastUsed));

                // remove top
                int remove = (int)(this.dict.Count * this.removeFraction);
                // About a fifth is removed, rounded down. For example, with 1001 entries and a
                // fraction of 0.2, 200 are dropped, leaving 801.
                for (int i = 0; i < remove; ++i)
                    this.dict.Remove(list[i].Key);
            }
        }

        /// <summary>
        /// Simple internal class wraps entry.
        /// </summary>
        private sealed class CacheEntry
        {
            public TVal Value;
            public DateTime LastUsed;
            public CacheEntry(TVal v)
            {
                Value = v;
                // The timestamp comes from the wall clock, so entries created within the same
                // clock tick sort in no guaranteed order.
                LastUsed = DateTime.Now;
            }
        }
    }
}
