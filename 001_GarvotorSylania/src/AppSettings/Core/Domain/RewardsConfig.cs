namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The crowns a won classic game gives.
    /// </summary>
    public class RewardsConfig
    {
        public readonly int WinGameCrownsReward;

        public RewardsConfig(int winGameCrownsReward)
        {
            WinGameCrownsReward = winGameCrownsReward;
        }
    }
}
