/*
 * Interstitial ads in battle. Request is a separate call from Show, which returns an observable.
 */
using UniRx;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleInterstitialGateway
    {
        void Request();

        IObservable<Unit> Show();
    }
}
