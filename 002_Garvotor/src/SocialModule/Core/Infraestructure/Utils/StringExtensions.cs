/*
 * String helpers written as extension methods: emoji detection, equality that ignores whitespace
 * and case, clipping from either end, first-letter capitalisation and joining lines.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using String = System.String;

namespace SocialModule.Core.Infraestructure.Utils
{
    public static class StringExtensions
    {
        private const string REGEX_CONTAINS_EMOJI = @"[\u20a0-\u32ff\ud83c\ud83d-\udc00\udeff\udbb9\udbb9-\udce5\udcee]";

        public static bool ContainsEmoji(this string text)
        {
            return Regex.IsMatch(text, REGEX_CONTAINS_EMOJI);
        }

        /// <summary>
        /// Strips all whitespace from both strings, then compares them ordinally and ignoring case,
        /// so "Ab c" equals "a BC".
        /// </summary>
        public static bool EqualsIgnoreCase(this string text, string other)
        {
            return string.Equals(Regex.Replace(text, @"\s+", string.Empty), Regex.Replace(other, @"\s+", string.Empty),
                StringComparison.OrdinalIgnoreCase);
        }

        public static string Left(this String value, Int32 maxLength)
        {
            if (String.IsNullOrEmpty(value)) return value;
            // A negative length counts as its absolute value, so Left("hello", -2) gives "he".
            maxLength = Math.Abs(maxLength);
            return (value.Length <= maxLength ? value : value.Substring(0, maxLength));
        }

        /// <summary>
        /// Unlike Left, a null input comes back as an empty string; Right("hello", 3) gives "llo",
        /// and a string no longer than the limit is returned whole.
        /// </summary>
        public static string Right(this string sValue, int iMaxLength)
        {
            //Check if the value is valid
            if (String.IsNullOrEmpty(sValue))
            {
                //Set valid empty string as string could be null
                sValue = String.Empty;
            }
            else if (sValue.Length > iMaxLength)
            {
                //Get the string
                sValue = sValue.Substring(sValue.Length - iMaxLength, iMaxLength);
            }

            return sValue;
        }

        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string CapitalLetter(this string input)
        {
            // Uppercases only the first character, using the current culture, and keeps the rest,
            // so "hello world" becomes "Hello world".
            return input.IsNullOrEmpty() ? input : (input.First().ToString().ToUpper() + input.Substring(1));
        }

        /// <summary>
        /// The text on one line: each line break (\r\n, \n or \r) becomes a space.
        /// </summary>
        public static string OneLine(this string input)
        {
            // \r\n is tried before its parts, so a Windows line break becomes one space, not two.
            return input.IsNullOrEmpty() ? input : Regex.Replace(input, "\r\n|\n|\r", " ");
        }
    }
}
