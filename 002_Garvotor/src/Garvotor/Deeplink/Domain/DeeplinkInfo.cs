using System;
using System.Collections.Generic;

namespace Garvotor.Deeplink.Domain
{
    /// <summary>
    /// A received deep link, e.g. "tc2://screen/?location=shop": its query read as name and value
    /// pairs.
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
            var start = uri.IndexOf('?');
            if (start < 0)
            {
                return query;
            }
            foreach (var pair in uri.Substring(start + 1).Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var separator = pair.IndexOf('=');
                var name = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                query[Uri.UnescapeDataString(name)] = Uri.UnescapeDataString(value);
            }
            return query;
        }
    }
}
