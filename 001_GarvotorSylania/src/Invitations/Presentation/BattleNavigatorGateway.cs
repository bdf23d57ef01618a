/*
 * Navigates to a battle game and emits Unit through the returned observable.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Invitations.Presentation
{
    public interface BattleNavigatorGateway
    {
        IObservable<Unit> NavigateToBattle(BattleGame game);
    }
}
