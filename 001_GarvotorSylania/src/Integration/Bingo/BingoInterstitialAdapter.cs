/*
 * Hands bingo's ad calls straight on to the game's interstitial service: a request that prepares
 * an ad, then a show whose observable goes back to the caller.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Bingo.Shared;
using UniRx;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// Bingo's interstitials are the game's interstitial placement: requested and shown through it.
    /// </summary>
    public class BingoInterstitialAdapter : AdsService
    {
        private readonly InterstitialService interstitialService;

        public BingoInterstitialAdapter(InterstitialService interstitialService)
        {
            this.interstitialService = interstitialService;
        }

        public void RequestInterstitial()
        {
            interstitialService.Request();
        }

        public IObservable<Unit> ShowInterstitial()
        {
            // The observable is returned as given, so the caller decides what happens once it
            // emits.
            return interstitialService.Show();
        }
    }
}
