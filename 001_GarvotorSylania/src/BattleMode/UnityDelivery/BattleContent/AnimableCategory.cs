/*
 * A category on the battle board. It can be shown or hidden instantly, or animated through
 * observables that callers can wait on. Category returns which category it is.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent
{
    public interface AnimableCategory
    {
        void Show();
        
        void Hide();

        IObservable<Unit> ShowAnimated();

        IObservable<Unit> HideAnimated();

        Category Category();
    }
}
