// Stands in for the device's own name lookup (its hosts file): the setting UNITY_HOSTS, e.g.
// "test.social.example=127.0.0.1", names the machine that answers for a server name the game's code
// holds. The socket stand-ins (WebSocketSharp, Ubiety) connect through it, and so does the game's Dns lookup
// (stubs/System.Net); other names resolve as usual.
using System;
using System.Net;

namespace UnityEngine.Networking
{
    public static class DeviceHosts
    {
        public const string HostsVariable = "UNITY_HOSTS";

        public static string Resolve(string host)
        {
            var hosts = Environment.GetEnvironmentVariable(HostsVariable) ?? string.Empty;
            foreach (var entry in hosts.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), host, StringComparison.OrdinalIgnoreCase))
                {
                    return pair[1].Trim();
                }
            }
            return host;
        }

        /// <summary>A name mapped to an address answers with that address alone, as a hosts file does.</summary>
        public static IPHostEntry GetHostEntry(string host)
        {
            var mapped = Resolve(host);
            IPAddress address;
            if (mapped != host && IPAddress.TryParse(mapped, out address))
            {
                return new IPHostEntry { HostName = host, Aliases = new string[0], AddressList = new[] { address } };
            }
            return Dns.GetHostEntry(mapped);
        }
    }
}
