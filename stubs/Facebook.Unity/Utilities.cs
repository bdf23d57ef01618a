// Stands in for the Facebook SDK for Unity's Utilities (Facebook.Unity): the date helper the game
// imports with `using static` and calls as a plain method.
using System;

namespace Facebook.Unity
{
    public static class Utilities
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Whole seconds from 1970-01-01 to the date (its ticks read as they stand).</summary>
        public static long TotalSeconds(DateTime dateTime)
        {
            return (long)(dateTime - Epoch).TotalSeconds;
        }
    }
}
