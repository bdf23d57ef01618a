using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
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

        /// <summary>
        /// Shows the win popup and goes home when the player closes it.
        /// </summary>
        public virtual void OnWin()
        {
            navigator.NavigatePopUp<MissionWinModal>(new WinViewBundle()).Subscribe(_ => GoToHome());
        }

        private void GoToHome()
        {
            // Navigate is lazy, so without Subscribe the home screen would never be presented.
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }

    /// <summary>
    /// The win popup needs no data.
    /// </summary>
    public class WinViewBundle : ViewBundle<MissionWinModal>
    {
        public void Apply(MissionWinModal view)
        {
        }
    }
}
