// Stands in for the device's name lookup as System.Net.Dns reaches it: the device's hosts stand-in
// (UnityEngine.Networking.DeviceHosts, the setting UNITY_HOSTS) answers first, other names go to this machine's
// resolver. Built with the game (Game.csproj), internal, so the game's Dns calls come here (CS0436) and nothing
// outside the game sees it.
namespace System.Net
{
    internal static class Dns
    {
        public static IPHostEntry GetHostEntry(string hostNameOrAddress)
        {
            return UnityEngine.Networking.DeviceHosts.GetHostEntry(hostNameOrAddress);
        }
    }
}
