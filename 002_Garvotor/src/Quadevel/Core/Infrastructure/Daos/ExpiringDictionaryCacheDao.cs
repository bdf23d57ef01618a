/*
 * Has the same cache contract as DictionaryCacheDao, but entries live in an ExpiringDictionary
 * built with the given lifetime. The subclass still maps each value to its key.
 */
using System;
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Utils.Collections;

namespace Quadevel.Core.Infrastructure.Daos
{
	public abstract class ExpiringDictionaryCacheDao<K, V>
	{
		protected readonly ExpiringDictionary<K, V> ExpiringDic;

		protected ExpiringDictionaryCacheDao(TimeSpan expiresAfter)
		{
			ExpiringDic = new ExpiringDictionary<K, V>(expiresAfter);
		}

		protected abstract K GetKey(V value);

		public virtual Maybe<V> Get(K key)
		{
			// A null key returns Nothing without consulting the expiring dictionary.
			if (key == null)
			{
				return Maybe<V>.Nothing;
			}

			V value;
			return ExpiringDic.TryGetValue(key, out value) ? value.ToMaybe() : Maybe<V>.Nothing;
		}

		public virtual IEnumerable<V> GetAll()
		{
			return ExpiringDic.Values.ToArray();
		}

		/// <summary>
		/// Returns whatever ExpiringDictionary.GetAll produces, not the backing store itself.
		/// </summary>
		public Dictionary<K, V> GetCache()
		{
			return ExpiringDic.GetAll();
		}

		public virtual void Insert(V value)
		{
			var key = GetKey(value);
			// Uses Add rather than the indexer assignment of the non-expiring cache, so what
			// happens on a duplicate key is decided by ExpiringDictionary.
			ExpiringDic.Add(key, value);
		}

		public virtual void InsertAll(IEnumerable<V> list)
		{
			foreach (var v in list)
			{
				Insert(v);
			}
		}

		public virtual void Update(V value)
		{
			ExpiringDic.Update(GetKey(value), value);
		}

		public virtual void Delete(K key)
		{
			ExpiringDic.Remove(key);
		}

		public virtual void DeleteAll()
		{
			ExpiringDic.Clear();
		}

		public virtual void ClearCache()
		{
			ExpiringDic.Clear();
		}
	}
}
