/*
 * Lets battle mode request and show the interstitial ad through the shared interstitial service.
 * Request is passed through with no arguments, and Show returns the service's observable unchanged
 * for battle code to wait on.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.UnityDelivery.Ads;
using UniRx;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// The interstitial ad shown between battle turns.
    /// </summary>
    public class BattleInterstitialModuleGateway : BattleInterstitialGateway
    {
        private readonly InterstitialService interstitialService;

        public BattleInterstitialModuleGateway(InterstitialService interstitialService)
        {
            this.interstitialService = interstitialService;
        }

        public void Request()
        {
            interstitialService.Request();
        }

        public IObservable<Unit> Show()
        {
            return interstitialService.Show();
        }
    }
}
