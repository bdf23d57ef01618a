/*
 * Opens the shop popup from battle mode and returns an observable to chain on.
 */
using UniRx;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleModeShopPopupGateway
    {
        IObservable<Unit> ShowShopPopup();
    }
}
