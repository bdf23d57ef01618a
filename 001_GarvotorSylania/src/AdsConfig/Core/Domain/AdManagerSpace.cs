namespace Garvotor.Sylania.AdsConfig.Core.Domain
{
    /// <summary>
    /// One ad space of the ad manager's answer: its placement name, type ("banner",
    /// "interstitial", "rewarded"), id and server.
    /// </summary>
    public class AdManagerSpace
    {
        public AdManagerSpace(string name, string type, string id, string server)
        {
            Name = name;
            Type = type;
            Id = id;
            Server = server;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public string Id { get; private set; }
        public string Server { get; private set; }
    }
}
