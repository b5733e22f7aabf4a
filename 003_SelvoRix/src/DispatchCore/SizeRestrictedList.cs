/*
 * Holds at most maxSize items and drops the oldest from the front after each Add. It has no
 * locking of its own, so callers lock around it.
 */
using System.Collections.Generic;
using System.Linq;

namespace DispatchCore
{
    public class SizeRestrictedList<T>
    {
        private readonly LinkedList<T> list;
        private readonly int maxSize;

        public SizeRestrictedList(int maxSize)
        {
            this.maxSize = maxSize;
            this.list = new LinkedList<T>();
        }

        public void Add(T item)
        {
            this.list.AddLast(item);
            this.ResizeList();
        }

        private void ResizeList()
        {
            // With maxSize 300, the 301st Add removes the first item. A maxSize of zero or less
            // leaves the list empty after every Add.
            while (this.list.Count > this.maxSize)
            {
                this.list.RemoveFirst();
            }
        }

        public T[] ToArray()
        {
            return this.list.ToArray();
        }
    }
}
