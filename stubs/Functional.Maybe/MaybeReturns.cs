// Stands in for Functional.Maybe's MaybeReturns: getting a plain value out of a Maybe.
using System;

namespace Functional.Maybe
{
    public static class MaybeReturns
    {
        public static T OrElse<T>(this Maybe<T> maybe, T orElse)
        {
            return maybe.HasValue ? maybe.Value : orElse;
        }

        public static T OrElse<T>(this Maybe<T> maybe, Func<T> orElse)
        {
            return maybe.HasValue ? maybe.Value : orElse();
        }

        public static T OrElse<T>(this Maybe<T> maybe, Func<Exception> exception)
        {
            if (!maybe.HasValue)
            {
                throw exception();
            }
            return maybe.Value;
        }

        public static T OrElseDefault<T>(this Maybe<T> maybe)
        {
            return maybe.HasValue ? maybe.Value : default(T);
        }

        public static TResult SelectOrElse<T, TResult>(this Maybe<T> maybe, Func<T, TResult> selector, Func<TResult> orElse)
        {
            return maybe.HasValue ? selector(maybe.Value) : orElse();
        }
    }
}
