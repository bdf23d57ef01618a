/*
 * Sends the player home when the missions module closes, by navigating to the home presenter and
 * having it present itself.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// Leaving the missions module goes back home.
    /// </summary>
    public class MissionApplicationNavigator : MissionNavigatorGateway
    {
        private readonly Navigator navigator;

        public MissionApplicationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public void ExitModule()
        {
            // The navigation is subscribed and the subscription is dropped, so ExitModule returns
            // without waiting for home to show.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
