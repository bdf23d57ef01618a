using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Ads.Core.Domain
{
    /// <summary>
    /// Screens that can host a banner, with the names metrics receive.
    /// </summary>
    public enum BannerPlacementId
    {
        [MetricsName("games_screen")] GamesScreen,
        [MetricsName("home_screen")] HomeScreen,
        [MetricsName("rate_screen")] RateScreen
    }
}
