/*
 * Static helpers that turn dictionaries and sequences into debug text, split dot- or
 * comma-separated text into trimmed integer or string arrays, and count the items of a non-generic
 * sequence. The public splitters share one shape: null or whitespace-only input yields an empty
 * array, and anything else goes to SplitInt or SplitString with a one-character separator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Quadevel.Core.Utils.Collections {

    public static class MapperUtils {

        /// <summary>
        /// Joins each pair as key=value with commas and no spaces, e.g. a dictionary holding a→1
        /// and b→2 gives "a=1,b=2".
        /// </summary>
        public static string ToDebugString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) {
            return string.Join(",", dictionary.Select(kv => kv.Key + "=" + kv.Value).ToArray());
        }

        public static string ToDebugString<T>(this IEnumerable<T> enumerable) {
            // Starts with a newline so the first item also begins on its own line, then puts one
            // item per line.
            return Environment.NewLine + string.Join(Environment.NewLine, enumerable.Select(a => a.ToString()).ToArray());
        }

        public static int[] GetDotSeparatedIntegers(string csv) {
            return csv == null || csv.Trim().Length == 0 ? new int[0] : SplitInt(csv, new[] { '.' });
        }

        public static int[] GetCommaSeparatedIntegers(string csv) {
            return csv == null || csv.Trim().Length == 0 ? new int[0] : SplitInt(csv, new[] { ',' });
        }

        private static int[] SplitInt(string str, char[] separator) {
            // Each token is trimmed before int.Parse, so "1. 2 .3" gives [1, 2, 3]; an empty
            // token, as in "1,,2" or a trailing separator, makes int.Parse throw a
            // FormatException.
            return str.Split(separator).Select(token => int.Parse(token.Trim())).ToArray();
        }

        private static string[] SplitString(string str, char[] separator) {
            // Empty tokens are kept as empty strings, so "a,,b" gives three entries.
            return str.Split(separator).Select(token => token.Trim()).ToArray();
        }

        public static string[] GetDotSeparatedStrings(string csv) {
            return csv == null || csv.Trim().Length == 0 ? new string[0] : SplitString(csv, new[] { '.' });
        }

        public static string[] GetCommaSeparatedStrings(string csv) {
            return csv == null || csv.Trim().Length == 0 ? new string[0] : SplitString(csv, new[] { ',' });
        }

        public static string[] GetCommaSeparatedLowerStrings(string csv) {
            // The whole input is lowercased before splitting, so tokens come back both lowercased
            // and trimmed.
            return csv == null || csv.Trim().Length == 0 ? new string[0] : SplitString(csv.ToLower(), new[] { ',' });
        }

        public static int Count(IEnumerable source) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            // An ICollection reports its count directly, which avoids a full pass over the items.
            var c = source as ICollection;
            if (c != null) {
                return c.Count;
            }
            int count = 0;
            IEnumerator e = source.GetEnumerator();
            try {
                while (e.MoveNext()) {
                    ++count;
                }
            } finally {
                var disposable = e as IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
            return count;
        }

    }

}
