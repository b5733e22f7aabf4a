/*
 * Maps keys to values with a fixed capacity, evicting the least recently used key when a new key
 * would exceed it. A dictionary holds the values, and a linked list holds the keys from most
 * recent at the front to least recent at the back. Reading or writing through the indexer moves a
 * key to the front. Removing a key, by eviction or directly, raises OnKeyRemoved and then disposes
 * the value if it is IDisposable, so a caller must not keep using a value after it leaves the
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DBManagerLib
{
    public class LRUCache<TKey, TValue> : IDisposable
    {
        public event KeyRemoved<TKey, TValue> OnKeyRemoved;
        private Dictionary<TKey, TValue> cache;
        private LinkedList<TKey> keyList;
        private int capacity;

        public LRUCache(int maxCapcity)
        {
            this.capacity = maxCapcity;
            cache = new Dictionary<TKey, TValue>();
            keyList = new LinkedList<TKey>();
        }

        /// <summary>
        /// Collection of the cache also disposes every value still held.
        /// </summary>
        ~LRUCache()
        {
            Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            ClearAllItems();
        }

        /// <summary>
        /// Remove an item associated with a certain key. Does nothing if the item is not in this list.
        /// </summary>
        /// <param name="key"></param>
        public TValue Remove(TKey key)
        {
            if (cache.ContainsKey(key))
            {
                keyList.Remove(key);

                TValue obj = cache[key];
                cache.Remove(key);

                if (OnKeyRemoved != null)
                {
                    OnKeyRemoved(key, obj);
                }

                // The value is disposed after the event handlers see it, so the returned object is
                // already disposed.
                if (obj is IDisposable)
                {
                    ((IDisposable)(obj)).Dispose();
                }

                return obj;
            }

            return default(TValue);
        }

        public int Count
        {
            get
            {
                return this.cache.Count;
            }
        }

        public void ClearAllItems()
        {
            // Copied to an array first because Remove changes keyList during the loop.
            foreach (TKey key in keyList.ToArray())
            {
                this.Remove(key);
            }

            cache.Clear();
            keyList.Clear();
        }

        public TValue this[TKey key]
        {
            get
            {
                // A missing or null key returns default and changes no recency.
                if (key != null && cache.ContainsKey(key))
                {
                    keyList.Remove(key);
                    keyList.AddFirst(key);
                    return cache[key];
                }
                else
                {
                    return default(TValue);
                }
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Null values are not allowed.");
                }

                if (key == null)
                {
                    throw new ArgumentNullException("Null keys are not allowed.");
                }

                if (cache.ContainsKey(key))
                {
                    keyList.Remove(key);
                    keyList.AddFirst(key);
                }
                else
                {
                    keyList.AddFirst(key);

                    // With capacity 10, adding an eleventh key removes and disposes the back
                    // entry; the new key is at the front, so it survives.
                    while (keyList.Count > capacity)
                    {
                        TKey k = keyList.Last.Value;
                        this.Remove(k);
                    }
                }

                cache[key] = value;
            }
        }
    }
}
