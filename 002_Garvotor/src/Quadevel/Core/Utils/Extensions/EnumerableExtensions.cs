using System;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Utils.Extensions
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source.ToList())
            {
                action(item);
            }
        }

        /// <summary>
        /// A new list of the items in the order the comparison gives.
        /// </summary>
        public static List<T> SortAndReturn<T>(this IEnumerable<T> source, Comparison<T> comparison)
        {
            var sorted = source.ToList();
            sorted.Sort(comparison);
            return sorted;
        }
    }
}
