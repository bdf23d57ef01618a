/*
 * Helpers over Functional.Maybe values. Sequence combines many maybes all-or-nothing. DoOnTrue and
 * DoOnFalse run a side effect on a present value depending on a condition, and return the same
 * maybe for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Garvotor.Sylania.Utils
{
    public static class MaybeExtensions
    {
        public static Maybe<IEnumerable<T>> Sequence<T>(this IEnumerable<Maybe<T>> maybes)
        {
            var items = new List<T>();

            // Example: [1, 2] gives a value holding [1, 2]. [1, Nothing, 3] gives Nothing without
            // reading 3, and an empty input gives an empty list rather than Nothing.
            foreach (var maybe in maybes)
            {
                if (!maybe.HasValue)
                    return Maybe<IEnumerable<T>>.Nothing;

                items.Add(maybe.Value);
            }
            return items.AsEnumerable().ToMaybe();
        }
        
        public static Maybe<T> DoOnTrue<T>(this Maybe<T> m, Func<bool> result, Action<T> fn)
        {
            // The condition is not evaluated when the maybe is empty.
            if (m.IsSomething() && result())
            {
                fn(m.Value);
            }

            return m;
        }
        
        public static Maybe<T> DoOnFalse<T>(this Maybe<T> m, Func<bool> result, Action<T> fn)
        {
            if (m.IsSomething() && !result())
            {
                fn(m.Value);
            }

            return m;
        }
    }
}
