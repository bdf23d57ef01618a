using System.Collections.Generic;

namespace Garvotor.Sylania.AdsConfig.Core.Domain
{
    /// <summary>
    /// The ad manager's answer: the ad spaces set up for this player.
    /// </summary>
    public class AdManagerConfiguration
    {
        public AdManagerConfiguration(IEnumerable<AdManagerSpace> spaces)
        {
            Spaces = spaces;
        }

        public IEnumerable<AdManagerSpace> Spaces { get; private set; }
    }
}
