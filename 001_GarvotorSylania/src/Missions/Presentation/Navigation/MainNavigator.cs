using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation.Navigation
{
    /// <summary>
    /// Sends the missions screen back out of the module; the parameterless constructor leaves the
    /// navigator unset, so only the public one yields a usable instance.
    /// </summary>
    public class MainNavigator
    {
        private readonly Navigator navigator;
        private readonly MissionNavigatorGateway navigatorGateway;

        protected MainNavigator()
        {
        }

        public MainNavigator(Navigator navigator, MissionNavigatorGateway navigatorGateway)
        {
            this.navigator = navigator;
            this.navigatorGateway = navigatorGateway;
        }

        public virtual void OnGoBack()
        {
            GoToHome();
        }

        /// <summary>
        /// Shows the win popup and leaves the module when the player closes it.
        /// </summary>
        public virtual void OnWin()
        {
            navigator.NavigatePopUp<MissionWinModal>(new WinViewBundle()).Subscribe(_ => GoToHome());
        }

        private void GoToHome()
        {
            navigatorGateway.ExitModule();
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
