using System;
using System.Collections.Generic;

namespace ItemRequests.Core.Utils
{
    /// <summary>
    /// Runs an action on each element in turn, eagerly. The array form is the closer match for the
    /// views' serialized arrays, so files that also import Utils.ListExtensions resolve to it.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var element in source)
            {
                action(element);
            }
        }

        public static void ForEach<T>(this T[] source, Action<T> action)
        {
            ForEach((IEnumerable<T>) source, action);
        }
    }
}
