/*
 * Asks the ads service to request an interstitial, returning nothing and reporting no outcome to
 * the caller.
 */
using Garvotor.Sylania.Bingo.Shared;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class RequestInterstitial {

        private readonly AdsService adsService;

        public RequestInterstitial(AdsService adsService) {
            this.adsService = adsService;
        }

        public void Execute() {
            adsService.RequestInterstitial();
        }
    }
}
