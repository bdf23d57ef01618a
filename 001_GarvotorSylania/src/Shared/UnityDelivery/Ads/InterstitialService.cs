/*
 * Requests an interstitial ad and shows it, signalling when showing ends.
 */
using UniRx;

namespace Garvotor.Sylania.Shared.UnityDelivery.Ads
{
    public interface InterstitialService
    {
        void Request();
        IObservable<Unit> Show();
    }
}
