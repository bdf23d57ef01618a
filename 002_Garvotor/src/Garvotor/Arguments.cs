/*
 * Reads the process command line once into a dictionary. Each dash-prefixed token becomes a key
 * without its dash. Its value is the following token, or empty if that token also starts with a
 * dash or there is none. Missing keys return the given default, and GetBool only tests presence.
 */
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

namespace Garvotor
{
    /// <summary>
    /// Parser for command line arguments
    /// </summary>
    public class Arguments
    {
        private Dictionary<string, string> parsedArgs;

        public Arguments()
        {
            var args = System.Environment.GetCommandLineArgs();
            // "-level 5 -fast" gives level mapped to "5" and fast mapped to "". Tokens without a
            // dash, such as the executable path, are dropped. A repeated key makes ToDictionary
            // throw.
            this.parsedArgs = args
                .Select((arg, i) => KVP(arg, i == args.Length - 1 ? string.Empty : args[i + 1]))
                .Select(kvp => KVP(kvp.Key, IsArg(kvp.Value) ? string.Empty : kvp.Value))
                .Where(kvp => IsArg(kvp.Key))
                .ToDictionary(kvp => kvp.Key.Substring(1) /* Remove leading '-' */, kvp => kvp.Value);
        }

        public string GetString(string arg, string defaultValue)
        {
            return parsedArgs.ContainsKey(arg) ? parsedArgs[arg] : defaultValue;
        }

        public int GetInt(string arg, int defaultValue)
        {
            int ret = defaultValue;
            if (parsedArgs.ContainsKey(arg))
            {
                // When parsing fails, TryParse sets ret to 0, so an unparsable value yields 0
                // rather than defaultValue.
                int.TryParse(parsedArgs[arg], out ret);
            }
            return ret;
        }

        public bool GetBool(string arg)
        {
            return parsedArgs.ContainsKey(arg);
        }

        private static bool IsArg(string str)
        {             
            return str.StartsWith("-");
        }

        private static KeyValuePair<string, string> KVP(string key, string value)
        {
            return new KeyValuePair<string, string>(key, value);
        }
    }
}
