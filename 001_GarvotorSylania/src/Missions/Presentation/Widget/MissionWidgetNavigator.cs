/*
 * Routes the home-screen mission widget to other screens. Refresh and lose confirmations present
 * HomePresenter again. Clicking a mission opens MainPresenter, either plainly or asking it to
 * claim the reward too. A timeout shows the timed-up popup with a caller-supplied action. Each
 * Navigate result is subscribed to at once, and the value it emits is ignored.
 */
using System;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public class MissionWidgetNavigator
    {
        private readonly Navigator navigator;
        private readonly MissionTimedUpPopup missionTimedUpPopup;

        protected MissionWidgetNavigator()
        {
        }

        public MissionWidgetNavigator(Navigator navigator, MissionTimedUpPopup missionTimedUpPopup)
        {
            this.navigator = navigator;
            this.missionTimedUpPopup = missionTimedUpPopup;
        }

        public virtual void RefreshHome()
        {
            PresentParentScreen();
        }

        /// <summary>
        /// The action runs when the popup is confirmed. MissionWidgetPresenter passes one that
        /// loses the mission and then calls OnAcceptLose.
        /// </summary>
        public virtual void OnTimedUp(Action action)
        {
            missionTimedUpPopup.Show(action);
        }

        public virtual void OnAcceptLose()
        {
            PresentParentScreen();
        }

        public virtual void OnMissionClick(MissionProgress missionProgress)
        {
            navigator.Navigate<MainPresenter>(presenter =>
                    presenter.Present(missionProgress.Id, missionProgress.SecondsToFinish, missionProgress.Tasks))
                .Subscribe();
        }

        /// <summary>
        /// Takes the same arguments as OnMissionClick, but MainPresenter presents the mission and
        /// claims the reward in one step.
        /// </summary>
        public virtual void OnRewardCollected(MissionProgress missionProgress)
        {
            navigator.Navigate<MainPresenter>(presenter =>
                    presenter.PresentAndClaimReward(missionProgress.Id, missionProgress.SecondsToFinish, missionProgress.Tasks))
                .Subscribe();
        }
        
        private void PresentParentScreen()
        {
            navigator.Navigate<HomePresenter>(presenter => presenter.Present()).Subscribe();
        }
    }
}
