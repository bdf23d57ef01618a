/*
 * Turns quest-screen button actions into navigation requests. It opens the available-quests
 * screen, leaves the module through a gateway, and shows a new-quests popup whose callback opens
 * the quests screen the same way. The screen is reached through QuestsAvailableViewBundle, whose
 * Apply calls Prepare on the shown view so that it loads its data.
 */
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Quests.UnityDelivery;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestsNavigator
    {
        private readonly Navigator navigator;
        private readonly QuestsNavigatorGateway navigatorGateway;

        protected QuestsNavigator()
        {
            // For Mocking purposes
        }

        public QuestsNavigator(Navigator navigator, QuestsNavigatorGateway navigatorGateway)
        {
            this.navigator = navigator;
            this.navigatorGateway = navigatorGateway;
        }

        public virtual void OnQuestsButtonClick()
        {
            // Navigate returns an observable, and the empty Subscribe is what starts the
            // navigation here.
            navigator.Navigate(new QuestsAvailableViewBundle()).Subscribe();
        }

        public virtual void OnBackButtonClick()
        {
            navigatorGateway.OnExitModule();
        }

        public IObservable<Unit> ShowNewQuestsPopup()
        {
            // The returned observable is left for the caller to subscribe to, unlike the button
            // handlers, which subscribe themselves. The callback runs later, only when the popup
            // invokes it.
            return navigator.NavigatePopUp<NewMissionPopup>(new NewMissionViewBundle(() =>
            {
                navigator.Navigate(new QuestsAvailableViewBundle()).Subscribe();
            }));
        }
    }

    public class QuestsAvailableViewBundle : ViewBundle<UnityQuestsView>
    {
        public void Apply(UnityQuestsView view)
        {
            // This is called from UnityQuestsView.Show after the view has been activated, and it
            // makes the screen's presenter fetch quests.
            view.Prepare();
        }
    }

    public class QuestsTimedUpViewBundle
    {
    }
}
