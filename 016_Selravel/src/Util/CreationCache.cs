using System;
using System.Collections.Generic;
using System.Windows.Forms.LORVETIA;

namespace Selravel.Util
{
    /// <summary>
    /// A big pain since C# does not have function pointers, which we could use.  1.0 GUIPaint version is PITA.
    /// 
    /// However, this allows for a great degree of genericity.
    /// </summary>
    public class CreationCache<T,S>
    {
        private Dictionary<T, S> cache;
        private CreationCacheFactory<T, S> factory;

        public CreationCache() { cache = new Dictionary<T, S>(); }

        public CreationCache(CreationCacheFactory<T, S> factory) : this() { this.factory = factory; }

        /// <exception cref="ArgumentException">An element with the specified key already exists</exception>
        public void Cache(T key, S value)
        {
            // Uses Add, so caching a key that is already present throws instead of replacing the
            // earlier value. Check ContainsKey first when a key may repeat.
            cache.Add(key, value);
        }

        public bool ContainsKey(T key)
        {
            return cache.ContainsKey(key);
        }

        public S RetreiveOrCreate(T key)
        {
            if (cache.ContainsKey(key))
            {
                return cache[key];
            }
            else
            {
                S value = factory.NewInstance(key);
                return value;
            }
        }
    }
} // end Selravel
