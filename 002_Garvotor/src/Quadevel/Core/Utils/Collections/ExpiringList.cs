using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Utils.Collections
{
    /// <summary>
    /// A list whose items drop out once they have been held longer than the given time.
    /// </summary>
    public class ExpiringList<T>
    {
        private readonly TimeSpan expiresAfter;
        private readonly List<KeyValuePair<T, DateTime>> items = new List<KeyValuePair<T, DateTime>>();

        public ExpiringList(TimeSpan expiresAfter)
        {
            this.expiresAfter = expiresAfter;
        }

        public void Add(T item)
        {
            lock (items)
            {
                items.Add(new KeyValuePair<T, DateTime>(item, DateTime.UtcNow));
            }
        }

        public bool Contains(T item)
        {
            return GetAll().Contains(item);
        }

        public bool Remove(T item)
        {
            lock (items)
            {
                return items.RemoveAll(i => Equals(i.Key, item)) > 0;
            }
        }

        public void Clear()
        {
            lock (items)
            {
                items.Clear();
            }
        }

        public IList<T> GetAll()
        {
            lock (items)
            {
                DateTime now = DateTime.UtcNow;
                items.RemoveAll(i => now - i.Value > expiresAfter);
                return items.Select(i => i.Key).ToList();
            }
        }
    }
}
