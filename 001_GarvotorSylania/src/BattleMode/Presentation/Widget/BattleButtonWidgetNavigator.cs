/*
 * Routes the battle button's two outcomes to the battle mode screen. Both ask the navigator for
 * BattleModePresenter and run a callback on it: either resume the given game or open the lobby.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    public class BattleButtonWidgetNavigator
    {
        private readonly Navigator navigator;

        protected BattleButtonWidgetNavigator() { }

        public BattleButtonWidgetNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual IObservable<Unit> OnBattleGameResumed(BattleGame game)
        {
            // The game is captured by the lambda and handed to the presenter once navigation
            // supplies it.
            return navigator.Navigate<BattleModePresenter>(presenter => presenter.ResumeGame(game));
        }

        public virtual IObservable<Unit> OnBattleGameCreation()
        {
            return navigator.Navigate<BattleModePresenter>(presenter => presenter.PresentLobby());
        }
    }
}
