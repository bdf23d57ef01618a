/*
 * Opens the news feed screen and leaves the module. OnEnter asks the shared Navigator for the
 * screen with a NewsFeedScreenViewBundle, whose Apply makes the view fill itself through Prepare.
 * OnExit forwards to the gateway, and OnVideoStopped re-enters the screen.
 */
using Garvotor.Sylania.NewsFeed.Core.Actions.Gateway;
using Garvotor.Sylania.NewsFeed.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Presentation
{
    public class NewsFeedNavigator
    {
        private readonly Shared.Presentation.Navigation.Navigator navigator;


        private readonly NewsFeedNavigatorGateway gateway;

        protected NewsFeedNavigator() { }

        public NewsFeedNavigator(Shared.Presentation.Navigation.Navigator navigator, NewsFeedNavigatorGateway gateway)
        {
            this.navigator = navigator;


            this.gateway = gateway;
        }

        public virtual void OnEnter()
        {
            // The empty Subscribe runs the navigation sequence and discards what it emits.
            navigator.Navigate(new NewsFeedScreenViewBundle()).Subscribe();
        }

        public virtual void OnExit()
        {
            gateway.ExitModule();
        }

        public void OnVideoStopped()
        {
            OnEnter();
        }
    }

    public class NewsFeedScreenViewBundle : ViewBundle<UnityNewsFeedView>
    {
        public void Apply(UnityNewsFeedView view)
        {
            view.Prepare();
        }
    }
}
