/*
 * Sends the player home when the news feed closes, by navigating to the home presenter and having
 * it present itself.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.NewsFeed.Core.Actions.Gateway;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Integration.NewsFeed
{
    /// <summary>
    /// Leaving the news feed goes back home.
    /// </summary>
    public class NewsFeedApplicationNavigator : NewsFeedNavigatorGateway
    {
        private readonly Navigator navigator;

        public NewsFeedApplicationNavigator(Navigator navigator)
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
