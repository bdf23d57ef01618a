/*
 * Adds IsEmpty, which is true when the sequence yields no element. Any stops at the first element.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Shared.Core
{
    public static class IEnumerableExtensions
    {
        public static bool IsEmpty<T>(this IEnumerable<T> enumerable)
        {
            return !enumerable.Any();
        }
    }
}
