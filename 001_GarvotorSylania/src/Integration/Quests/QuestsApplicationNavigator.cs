/*
 * Sends the player home when the quests screen closes, by navigating to the home presenter and
 * having it present itself.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.Quests
{
    /// <summary>
    /// Leaving the quests screen goes back home.
    /// </summary>
    public class QuestsApplicationNavigator : QuestsNavigatorGateway
    {
        private readonly Navigator navigator;

        public QuestsApplicationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public void OnExitModule()
        {
            // The navigation is subscribed and the subscription is dropped, so OnExitModule
            // returns without waiting for home to show.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
