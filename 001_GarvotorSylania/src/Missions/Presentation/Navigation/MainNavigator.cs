using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation.Navigation
{
    /// <summary>
    /// Sends the missions screen back to home; the parameterless constructor leaves the navigator
    /// unset, so only the public one yields a usable instance.
    /// </summary>
    public class MainNavigator
    {
        private readonly Navigator navigator;

        protected MainNavigator()
        {
        }

        public MainNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void OnGoBack()
        {
            GoToHome();
        }

        private void GoToHome()
        {
            // Navigate is lazy, so without Subscribe the home screen would never be presented.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
