// Stands in for Functional.Maybe's MaybeEnumerable: first, last or single element as a Maybe.
using System;
using System.Collections.Generic;

namespace Functional.Maybe
{
    public static class MaybeEnumerable
    {
        public static Maybe<T> FirstMaybe<T>(this IEnumerable<T> items)
        {
            return items.FirstMaybe(item => true);
        }

        public static Maybe<T> FirstMaybe<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    return item.ToMaybe();
                }
            }
            return Maybe<T>.Nothing;
        }

        public static Maybe<T> LastMaybe<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var last = Maybe<T>.Nothing;
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    last = item.ToMaybe();
                }
            }
            return last;
        }

        public static Maybe<T> SingleMaybe<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var found = Maybe<T>.Nothing;
            var count = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    found = item.ToMaybe();
                    count++;
                }
            }
            return count == 1 ? found : Maybe<T>.Nothing;
        }

        public static Maybe<TValue> Lookup<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value.ToMaybe() : Maybe<TValue>.Nothing;
        }
    }
}
