// Stands in for the device's own name lookup (its hosts file): the setting UNITY_HOSTS, e.g.
// "test.social.example=127.0.0.1", names the machine that answers for a server name the game's code
// holds. The socket stand-ins (WebSocketSharp, Ubiety) connect through it; other names resolve as usual.
using System;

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
    }
}
