/*
 * List cache whose items are held in an ExpiringList created with the given lifetime; every method
 * forwards to that list.
 */
using System;
using Quadevel.Core.Utils.Collections;
using System.Collections.Generic;

namespace Quadevel.Core.Infrastructure.Daos
{
    public class ExpiringListCacheDao<T>
	{
		protected ExpiringList<T> List;

        public ExpiringListCacheDao(TimeSpan expiresAfter)
		{
			List = new ExpiringList<T>(expiresAfter);
		}

		public IList<T> GetAll()
		{
			return List.GetAll();
		}

		public void Insert(T item)
		{
			List.Add(item);
		}

		public bool Contains(T item)
		{
			return List.Contains(item);
		}

		public bool Delete(T item)
		{
			return List.Remove(item);
		}

		public void DeleteAll()
		{
			List.Clear();
		}

		public void ClearCache()
		{
			List.Clear();
		}

        /// <summary>
        /// Close, ClearCache and DeleteAll all just clear the list.
        /// </summary>
        public void Close()
		{
			List.Clear();
		}
	}
}
