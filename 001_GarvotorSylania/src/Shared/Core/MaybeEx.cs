/*
 * Turns a sequence of Maybe values into one Maybe holding all their values, or Nothing if any
 * element is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Core {
    public static class MaybeEx {
        public static Maybe<IEnumerable<T>> Sequence<T>(this IEnumerable<Maybe<T>> maybes) {
            var result = new List<T>();
            foreach (var maybe in maybes) {
                if (!maybe.HasValue) {
                    return Maybe<IEnumerable<T>>.Nothing;
                }
                
                result.Add(maybe.Value);
            }

            // An empty input reaches here and yields a present, empty sequence rather than
            // Nothing.
            return result.AsEnumerable().ToMaybe();
        }
    }
}
