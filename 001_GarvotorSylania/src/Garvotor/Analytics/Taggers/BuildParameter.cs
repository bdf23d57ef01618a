/*
 * Turns one key/value pair into a Firebase Analytics Parameter. The runtime type of the value
 * picks a long, double or string parameter, and any type not in the table falls back to a string.
 */
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;

namespace Garvotor.Analytics.Taggers
{
    internal static class BuildParameter
    {
        internal delegate Parameter ParameterBuilder(string key, object value);

        private static readonly ParameterBuilder ParameterWithLong =
            (key, value) => new Parameter(key, System.Convert.ToInt64(value));

        private static readonly ParameterBuilder ParameterWithString =
            (key, value) => new Parameter(key, System.Convert.ToString(value));

        private static readonly ParameterBuilder ParameterWithDouble =
            (key, value) => new Parameter(key, System.Convert.ToDouble(value));

        /// <summary>
        /// float and double share the double builder, and int and long share the long builder. Any
        /// other type, such as bool or decimal, is absent from the table and gets a string.
        /// </summary>
        private static readonly Dictionary<System.Type, ParameterBuilder> parameterBuilders =
            new Dictionary<System.Type, ParameterBuilder>()
            {
                {typeof (double), ParameterWithDouble},
                {typeof (float), ParameterWithDouble},
                {typeof (long), ParameterWithLong},
                {typeof (int), ParameterWithLong},
                {typeof (string), ParameterWithString},
            };

        public static Parameter From(KeyValuePair<string, object> pair)
        {
            // The string builder is the default, so for example true becomes the parameter text
            // "True".
            ParameterBuilder parameterBuilder = ParameterWithString;

            // The value must be non-null, since GetType on null throws. For example, an int 7 is
            // found here and becomes Parameter(key, 7L).
            if (parameterBuilders.ContainsKey(pair.Value.GetType()))
            {
                parameterBuilder = parameterBuilders[pair.Value.GetType()];
            }

            return parameterBuilder(pair.Key, pair.Value);
        }
    }
}
