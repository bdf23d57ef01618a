using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Integration.Bingo.Infrastructure.Provider
{
    /// <summary>
    /// The ads the bingo module shows, over the classic interstitial entry point (the game's
    /// "interstitial" placement; the ads factory has no bingo one).
    /// </summary>
    public static class BingoServiceProvider
    {
        public static AdsService ProvideBingoAdsService(BannerShowerDetector bannerShowerDetector)
        {
            return DependencyProvider.GetOrInstanciate<AdsService>(() => new BingoInterstitialAdapter(
                AdsFactory.CreateClassicInterstitialAdsEntryPoint(bannerShowerDetector)));
        }
    }
}
