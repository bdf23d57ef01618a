/*
 * Lists the screens where a banner can sit. Each value is tagged with a MetricsName string that
 * follows the screen name.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Banners.Domain
{
    public enum BannerPlacement
    {
        [MetricsName("games_screen")]   GamesScreen,

        [MetricsName("home_screen")]    HomeScreen,

        [MetricsName("rate_screen")]    RateScreen
    }
}
