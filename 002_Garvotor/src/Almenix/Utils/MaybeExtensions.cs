/*
 * Extension helpers for Maybe: run an action on the held value and pass the same Maybe on, or
 * lazily fall back to another Maybe.
 */
using System;
using Functional.Maybe;
using JetBrains.Annotations;

namespace Almenix.Utils {
    public static class MaybeExtensions {
        public static Maybe<T> DoFinally<T>(this Maybe<T> m, Action<T> fn) {
            fn(m.Value);
            return m;
        }

        public static Maybe<T> OrElseMaybe<T>(this Maybe<T> a, Func<Maybe<T>> @default) {
            // The fallback function runs only when the first Maybe is empty.
            return a.HasValue ? a : @default();
        }
    }
}
