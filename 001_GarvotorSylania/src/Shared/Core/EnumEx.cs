/*
 * Generic helpers for enum types that list their values, count them, and parse a string into one
 * with a fallback value.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Core
{
    public static class EnumEx
    {
        public static ICollection<T> GetValues<T>() where T  : IComparable, IConvertible, IFormattable
        {
            // The constraints also admit non-enum types such as int, for which Enum.GetValues
            // throws an ArgumentException.
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        public static int Count<T>() where T : IComparable, IConvertible, IFormattable
        {
            return GetValues<T>().Count();
        }

        public static T ToEnum<T>(this string toParse, T defaultValue = default(T))  where T  : IComparable, IConvertible, IFormattable
        {
            // Parsing ignores case, so "red" matches a member named Red, and numeric strings are
            // accepted too.
            try
            {
                return (T) Enum.Parse(typeof (T), toParse, true);
            }
            catch
            {
                // Null, empty or unknown input, or any other parse exception, yields defaultValue
                // instead of throwing.
                return defaultValue;
            }
        }
    }
}
