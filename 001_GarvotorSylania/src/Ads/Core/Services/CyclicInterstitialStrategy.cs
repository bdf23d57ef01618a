using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using UniRx;

namespace Garvotor.Sylania.Ads.Core.Services
{
    /// <summary>
    /// Shows an interstitial once every cycle of steps: Start sets the cycle length and restarts
    /// the count; Advance counts one step and, when the cycle is complete, emits once the ad has
    /// been shown, otherwise at once.
    /// </summary>
    public class CyclicInterstitialStrategy
    {
        private readonly InterstitialService interstitialService;
        private int cycle;
        private int steps;

        public CyclicInterstitialStrategy(InterstitialService interstitialService)
        {
            this.interstitialService = interstitialService;
        }

        public void Start(int stepsPerInterstitial)
        {
            cycle = stepsPerInterstitial;
            steps = 0;
        }

        public IObservable<Unit> Advance()
        {
            steps++;
            if (cycle <= 0 || steps < cycle)
            {
                return Observable.ReturnUnit();
            }

            steps = 0;
            return interstitialService.Show();
        }
    }
}
