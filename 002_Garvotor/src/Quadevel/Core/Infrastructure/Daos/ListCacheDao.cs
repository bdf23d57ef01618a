/*
 * Unkeyed cache over a List that allows duplicates. Contains and Delete use item equality, Delete
 * removes only the first match, and GetAll returns the live list.
 */
using System.Collections.Generic;

namespace Quadevel.Core.Infrastructure.Daos
{
	public class ListCacheDao<T>
	{
		protected List<T> List = new List<T>();

		public ListCacheDao()
		{
		}

		public IList<T> GetAll()
		{
			return List;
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
	}
}
