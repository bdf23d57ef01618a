using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Runtime;

namespace YoutubeLight
{
    internal static class HTTPHelperYoutube
    {
        public static string HtmlDecode(string value)
        {
            return DecodeHtmlChars(value);
        }

        /// <summary>
        /// Only hexadecimal references of the form &amp;#x..; become characters, while decimal and
        /// named references pass through. Example: "A&amp;#x41;B" splits into "A" and "41;B"; hex
        /// 41 is 65, so that piece becomes "AB" and the result is "AAB".
        /// </summary>
        public static string DecodeHtmlChars(this string source)
        {
            String[] arr = source.Split(new string[] { "&#x" }, StringSplitOptions.None);
            // The first piece comes before any &#x, so scanning starts at index 1.
            for (int i = 1; i < arr.Length; i++)
            {
                int pos = arr[i].IndexOf(';');
                if (pos < 0)
                {
                    continue;
                }
                string current = arr[i].Substring(0, pos);
                // A piece whose text before ';' is not valid hex is left as it is.
                try
                {
                    int utfValue = Convert.ToInt32(current, 16);
                    arr[i] = (char)utfValue + arr[i].Substring(pos + 1);
                } catch{
                }
            }
            return string.Join(string.Empty, arr);
        }

        /// <summary>
        /// Everything up to and including the first '?' is dropped, then the text is split into
        /// pairs on '&amp;' and '='. A value is kept only when a pair splits into exactly two
        /// parts: "a=1" gives 1, while "flag" or "a=b=c" give an empty string. Keys are not
        /// decoded, and a repeated key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public static IDictionary<string, string> ParseQueryString(string s)
        {
            if (s.Contains("?"))
            {
                s = s.Substring(s.IndexOf('?') + 1);
            }
            var dict = new Dictionary<string, string>();
            foreach (string vp in Regex.Split(s, "&"))
            {
                string[] strings = Regex.Split(vp, "=");
                dict.Add(strings[0], strings.Length == 2 ? UrlDecode(strings[1]) : string.Empty);
            }
            return dict;
        }

        public static string ReplaceQueryStringParameter(string currentPageUrl, string paramToReplace, string newValue)
        {
            IDictionary<string, string> queryString = ParseQueryString(currentPageUrl);
            // Adds the parameter if the URL lacked it; otherwise overwrites the parsed value.
            queryString[paramToReplace] = newValue;
            StringBuilder stringBuilder = new StringBuilder();
            // needAmportsand starts true and is cleared after the first pair, so '&' is written
            // only before the second and later pairs.
            bool needAmportsand = true;
            foreach (var kvp in queryString)
            {
                if (!needAmportsand)
                {
                    stringBuilder.Append("&");
                }
                stringBuilder.Append(kvp.Key);
                stringBuilder.Append("=");
                stringBuilder.Append(kvp.Key == paramToReplace ? kvp.Value : Uri.EscapeDataString(kvp.Value));
                needAmportsand = false;
            }
            // UriBuilder keeps the scheme, host and path of the original URL and swaps in only the
            // rebuilt query.
            var uriB = new UriBuilder(currentPageUrl)
            {
                Query = stringBuilder.ToString()
            };
            return uriB.ToString();
        }

        public static string UrlDecode(string url)
        {
            return WWW.UnEscapeURL(url);
        }
    }
}
