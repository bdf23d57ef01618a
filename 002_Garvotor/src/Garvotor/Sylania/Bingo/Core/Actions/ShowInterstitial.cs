/*
 * Shows an interstitial through the ads service and swallows any error, replacing it with a single
 * Unit, so an ad failure reaches subscribers as a normal value.
 */
using System;
using Garvotor.Sylania.Bingo.Shared;
using UniRx;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class ShowInterstitial {

        private readonly AdsService adsService;

        public ShowInterstitial(AdsService adsService) {
            this.adsService = adsService;
        }

        public IObservable<Unit> Execute() {
            return adsService.ShowInterstitial().Catch((Exception _) => {
                return Observable.ReturnUnit();
            });
        }
    }
}
