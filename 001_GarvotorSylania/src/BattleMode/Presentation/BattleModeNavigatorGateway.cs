/*
 * Navigation back to the home screen, returned as an observable that callers can chain on.
 */
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public interface BattleModeNavigatorGateway
    {
        IObservable<Unit> NavigateToHome();
    }
}
