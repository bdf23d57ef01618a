/*
 * Keeps a reusable set of objects: Items records every object the pool created or preloaded, and
 * FreeItems holds those ready to hand out. GetFreeItem takes from the free list or creates a new
 * object, FlagFreeItem returns one, and FreeAll marks every tracked object free again. Created
 * objects that implement IPooleable are told which pool owns them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Quadevel.Core.Utils
{
	public class Pool<T>
    {
		protected readonly List<T> Items = new List<T>();
		protected List<T> FreeItems = new List<T>();
		protected int Counter = 1;

		protected readonly Func<T> CreateItemAction;
		protected readonly Action<T> PostFreeItemAction;

        public int? QueueLimit;

        public Pool(Func<T> createItemAction, Action<T> postFreeItemAction = null) : this(null, createItemAction, postFreeItemAction) {}

        public Pool(int? queueLimit, Func<T> createItemAction, Action<T> postFreeItemAction = null)
        {
            CreateItemAction = createItemAction;
            QueueLimit = queueLimit;
            PostFreeItemAction = postFreeItemAction;
        }

        /// <summary>
        /// Under the optional cap on the free list the item is queued again; over it, the item is
        /// dropped from Items and false tells the caller the pool did not keep it. Flagging the
        /// same item twice queues it twice.
        /// </summary>
        public virtual bool FlagFreeItem(T item)
        {
            if (QueueLimit == null || FreeItems.Count < QueueLimit)
            {
				FreeItems.Add(item);
                return true;
            }
            else 
            {
            	if (Items.Contains(item))
            	    Items.Remove(item);
                return false;
            }       
        }

		#region new methods

		public virtual List<T> Preload(int count)
		{
            var res = new List<T>(count);
			for (int i = 0; i < count; i++) 
			{
				var item = CreateItemAction();
				if (item is IPooleable)
					((IPooleable)item).SetPool(this);
				FreeItems.Add(item);
                Items.Add (item);
                res.Add(item);
			}
            return res;
		}

		public virtual T GetFreeItem()
		{
			T obj = default(T);
			// Pops from the front, skipping null entries; for a value-type T the boxed check is
			// never null, so the first entry is taken.
			while (FreeItems.Count > 0 && ReferenceEquals(obj, null))
			{
				obj = FreeItems.First();
				FreeItems.RemoveAt(0);
			}

			if (FreeItems.Count == 0)
            {
				if (ReferenceEquals(obj, null)) 
				{
					obj = CreateItemAction();
					if (obj is IPooleable)
						((IPooleable)obj).SetPool(this);
					Items.Add(obj);
				}
            }

			return obj;
		}

		public List<T> GetItems()
		{
			return Items;
		}

		public void Clear()
		{
			Items.Clear();
			FreeItems.Clear();
		}

		/// <summary>
		/// The free list becomes a copy of Items, so objects still handed out count as free;
		/// QueueLimit is not applied.
		/// </summary>
		public virtual void FreeAll()
		{
			FreeItems = new List<T> (Items.ToList());
		}

		#endregion
    }

}
