// Stands in for Functional.Maybe's MaybeSideEffects: running actions on a Maybe's value or absence.
using System;

namespace Functional.Maybe
{
    public static class MaybeSideEffects
    {
        public static Maybe<T> Do<T>(this Maybe<T> maybe, Action<T> action)
        {
            if (maybe.HasValue)
            {
                action(maybe.Value);
            }
            return maybe;
        }

        public static Maybe<T> DoWhenAbsent<T>(this Maybe<T> maybe, Action action)
        {
            if (!maybe.HasValue)
            {
                action();
            }
            return maybe;
        }

        public static void Match<T>(this Maybe<T> maybe, Action<T> something, Action nothing)
        {
            if (maybe.HasValue)
            {
                something(maybe.Value);
            }
            else
            {
                nothing();
            }
        }

        public static void DoWhenTrue(this Maybe<bool> maybe, Action whenTrue, Action otherwise)
        {
            if (maybe.HasValue && maybe.Value)
            {
                whenTrue();
            }
            else
            {
                otherwise();
            }
        }
    }
}
