using System;
using System.Collections.Generic;
using System.Threading;

namespace Shared
{
    public delegate void ItemExpiredDel<K, V>(K key, V value, ref bool remove);

    /// <summary>
    /// A dictionary whose items leave it when their life span ends. OnItemExpired is raised first,
    /// from a pool thread; a handler that clears remove keeps the item for another span.
    /// </summary>
    public class ExpirableDictionary<K, V>
    {
        private class Item
        {
            public V Value;
            public TimeSpan LifeSpan;
            public DateTime Expires;
            public Timer Timer;
        }

        private readonly Dictionary<K, Item> items = new Dictionary<K, Item>();

        public event ItemExpiredDel<K, V> OnItemExpired;

        /// <summary>
        /// Adds the item, or replaces the one under the same key, for the life span.
        /// </summary>
        public void AddItem(K key, V value, TimeSpan lifeSpan)
        {
            lock (items)
            {
                RemoveItem(key);
                Item item = new Item { Value = value };
                item.Timer = new Timer(state => Expire(key, item));
                items[key] = item;
                ResetItemLifeSpan(key, lifeSpan);
            }
        }

        public bool ContainsKey(K key)
        {
            lock (items)
            {
                return items.ContainsKey(key);
            }
        }

        public void RemoveItem(K key)
        {
            lock (items)
            {
                Item item;
                if (items.TryGetValue(key, out item))
                {
                    item.Timer.Dispose();
                    items.Remove(key);
                }
            }
        }

        /// <summary>
        /// The item's life span starts again from now.
        /// </summary>
        public void ResetItemLifeSpan(K key, TimeSpan lifeSpan)
        {
            lock (items)
            {
                Item item;
                if (items.TryGetValue(key, out item))
                {
                    item.LifeSpan = lifeSpan;
                    item.Expires = DateTime.UtcNow + lifeSpan;
                    item.Timer.Change(lifeSpan, Timeout.InfiniteTimeSpan);
                }
            }
        }

        private void Expire(K key, Item item)
        {
            lock (items)
            {
                // Removed or replaced while the timer fired.
                Item current;
                if (!items.TryGetValue(key, out current) || current != item)
                {
                    return;
                }
                // Given a new span while the timer fired, or fired early.
                TimeSpan left = item.Expires - DateTime.UtcNow;
                if (left > TimeSpan.Zero)
                {
                    item.Timer.Change(left, Timeout.InfiniteTimeSpan);
                    return;
                }
            }
            bool remove = true;
            OnItemExpired?.Invoke(key, item.Value, ref remove);
            lock (items)
            {
                Item current;
                if (items.TryGetValue(key, out current) && current == item)
                {
                    if (remove)
                    {
                        RemoveItem(key);
                    }
                    else
                    {
                        ResetItemLifeSpan(key, item.LifeSpan);
                    }
                }
            }
        }
    }
}
