/*
 * Compares two optional values, counting two empty ones as equal.
 */
using Functional.Maybe;

namespace Quadevel.Core.Utils.Extensions
{
    public static class MaybeExtensions
    {
        /// <summary>
        /// Both empty, or both holding equal values.
        /// </summary>
        public static bool SameTo<T>(this Maybe<T> maybe, Maybe<T> other)
        {
            if (!maybe.HasValue || !other.HasValue)
            {
                // Reached when either is empty: true only when both are.
                return maybe.HasValue == other.HasValue;
            }
            // This is object.Equals, so two null values also count as the same.
            return Equals(maybe.Value, other.Value);
        }
    }
}
