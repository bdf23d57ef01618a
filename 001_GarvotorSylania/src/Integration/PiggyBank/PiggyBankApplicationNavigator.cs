/*
 * Sends the player home when the piggy bank closes, by navigating to the home presenter and having
 * it present itself.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.PiggyBank.Shared;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.PiggyBank
{
    /// <summary>
    /// Leaving the piggy bank goes back home.
    /// </summary>
    public class PiggyBankApplicationNavigator : PiggyBankNavigatorGateway
    {
        private readonly Navigator navigator;

        public PiggyBankApplicationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public void ExitModule()
        {
            // The navigation is subscribed and the subscription is dropped, so ExitModule returns
            // without waiting for the home screen.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
