// Stands in for Functional.Maybe's MaybeLinq: Select, SelectMany, SelectMaybe and Where over a Maybe.
using System;

namespace Functional.Maybe
{
    public static class MaybeLinq
    {
        public static Maybe<TResult> Select<T, TResult>(this Maybe<T> maybe, Func<T, TResult> selector)
        {
            return maybe.HasValue ? selector(maybe.Value).ToMaybe() : Maybe<TResult>.Nothing;
        }

        // A selector that itself gives a Maybe is flattened, not nested (callers assign the result to a Maybe<TResult>).
        public static Maybe<TResult> Select<T, TResult>(this Maybe<T> maybe, Func<T, Maybe<TResult>> selector)
        {
            return maybe.SelectMany(selector);
        }

        public static Maybe<TResult> SelectMany<T, TResult>(this Maybe<T> maybe, Func<T, Maybe<TResult>> selector)
        {
            return maybe.HasValue ? selector(maybe.Value) : Maybe<TResult>.Nothing;
        }

        public static Maybe<TResult> SelectMany<T, TOther, TResult>(this Maybe<T> maybe, Func<T, Maybe<TOther>> otherSelector, Func<T, TOther, TResult> resultSelector)
        {
            return maybe.SelectMany(value => otherSelector(value).Select(other => resultSelector(value, other)));
        }

        public static Maybe<TResult> SelectMaybe<T, TResult>(this Maybe<T> maybe, Func<T, Maybe<TResult>> selector)
        {
            return maybe.SelectMany(selector);
        }

        public static Maybe<T> Where<T>(this Maybe<T> maybe, Func<T, bool> predicate)
        {
            return maybe.HasValue && predicate(maybe.Value) ? maybe : Maybe<T>.Nothing;
        }
    }
}
