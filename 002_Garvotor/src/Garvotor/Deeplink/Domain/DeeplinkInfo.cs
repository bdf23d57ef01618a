/*
 * Keeps a received link and, on request, splits its query string into decoded key-value pairs.
 */
using System;
using System.Collections.Generic;

namespace Garvotor.Deeplink.Domain
{
    /// <summary>
    /// A received link and the values of its query string.
    /// </summary>
    public class DeeplinkInfo
    {
        private readonly string uri;

        public DeeplinkInfo(string uri)
        {
            this.uri = uri;
        }

        public Dictionary<string, string> GetQueryDict()
        {
            var query = new Dictionary<string, string>();
            // Text after the first '?' is the query; without one, the dictionary is empty.
            var start = uri.IndexOf('?');
            if (start < 0)
            {
                return query;
            }
            foreach (var pair in uri.Substring(start + 1).Split('&'))
            {
                var separator = pair.IndexOf('=');
                // Pairs without '=' or with an empty key are skipped, and a repeated key keeps its
                // last value, so ?a=1&a=2 gives 2.
                if (separator > 0)
                {
                    query[Uri.UnescapeDataString(pair.Substring(0, separator))] = Uri.UnescapeDataString(pair.Substring(separator + 1));
                }
            }
            return query;
        }
    }
}
