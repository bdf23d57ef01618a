/*
 * Takes battle mode back to the home screen by navigating to the home presenter and calling its
 * Present. The caller receives the navigator's observable unchanged.
 */
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Leaves battle mode for the home screen.
    /// </summary>
    public class BattleApplicationNavigator : BattleModeNavigatorGateway
    {
        private readonly Navigator navigator;

        public BattleApplicationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public IObservable<Unit> NavigateToHome()
        {
            return navigator.Navigate<HomePresenter>(presenter => presenter.Present());
        }
    }
}
