/*
 * Routes the mission widget's outcomes to screens: leaving the missions module through the
 * gateway, showing the time-up and new-mission popups, and opening the mission main view. The two
 * routes to the main view differ only in the bundle passed: one calls Prepare on the view, the
 * other PrepareForClaimReward. Each bundle class holds the data its Apply writes onto a view or
 * popup.
 */
using System;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public class MissionWidgetNavigator
    {
        private readonly Navigator navigator;
        private readonly MissionNavigatorGateway navigatorGateway;

        protected MissionWidgetNavigator()
        {
        }

        public MissionWidgetNavigator(
            Navigator navigator,
            MissionNavigatorGateway navigatorGateway)
        {
            this.navigator = navigator;
            this.navigatorGateway = navigatorGateway;
        }

        /// <summary>
        /// RefreshHome and OnAcceptLose both just leave the module through the gateway.
        /// </summary>
        public virtual void RefreshHome()
        {
            PresentParentScreen();
        }

        public virtual void OnTimedUp(Action action)
        {
            // The action runs for each value this popup navigation emits.
            navigator.NavigatePopUp<MissionTimedUpPopup>(new TimedUpViewBundle())
                .Subscribe(_ => { action(); });
        }

        public virtual void OnAcceptLose()
        {
            PresentParentScreen();
        }

        public virtual void OnMissionClick(MissionProgress missionProgress)
        {
            // Opens the mission view in its in-progress form; the bundle hands the id, remaining
            // seconds and tasks to MainView.Prepare.
            navigator.Navigate<MainView>(new MissionTaskInProgressViewBundle(
                    missionProgress.Id,
                    missionProgress.SecondsToFinish,
                    missionProgress.Tasks))
                .Subscribe();
        }

        public virtual void OnRewardCollected(MissionProgress missionProgress)
        {
            // Same target view, but this bundle calls PrepareForClaimReward instead of Prepare.
            navigator.Navigate<MainView>(new MissionTaskCompleteViewBundle(
                    missionProgress.Id,
                    missionProgress.SecondsToFinish,
                    missionProgress.Tasks))
                .Subscribe();
        }

        private void PresentParentScreen()
        {
            navigatorGateway.ExitModule();
        }

        public virtual void OnNewMission(MissionProgress missionProgress)
        {
            // The popup's button opens the mission view for this progress, while any value from
            // the popup navigation exits the module.
            navigator.NavigatePopUp<NewMissionPopup>(new NewMissionViewBundle(
                    () => OnMissionClick(missionProgress)))
                .Subscribe(_ => navigatorGateway.ExitModule());
        }
    }

    public class MissionTaskCompleteViewBundle : ViewBundle<MainView>
    {
        /// <summary>
        /// Holds the mission data until the navigator applies it; the task list is kept by
        /// reference, so later changes to it reach the view.
        /// </summary>
        private readonly long missionProgressId;
        private readonly long missionProgressSecondsToFinish;
        private readonly System.Collections.Generic.List<MissionTask> missionProgressTasks;

        public MissionTaskCompleteViewBundle(
            long missionProgressId, 
            long missionProgressSecondsToFinish, 
            System.Collections.Generic.List<MissionTask> missionProgressTasks)
        {
            this.missionProgressId = missionProgressId;
            this.missionProgressSecondsToFinish = missionProgressSecondsToFinish;
            this.missionProgressTasks = missionProgressTasks;
        }

        public void Apply(MainView view)
        {
            view.PrepareForClaimReward(missionProgressId, missionProgressSecondsToFinish, missionProgressTasks);
        }
    }

    /// <summary>
    /// In-progress counterpart of MissionTaskCompleteViewBundle, differing only in calling Prepare.
    /// </summary>
    public class MissionTaskInProgressViewBundle : ViewBundle<MainView>
    {
        private readonly long missionProgressId;
        private readonly long missionProgressSecondsToFinish;
        private readonly System.Collections.Generic.List<MissionTask> missionProgressTasks;

        public MissionTaskInProgressViewBundle(
            long missionProgressId, 
            long missionProgressSecondsToFinish,
            System.Collections.Generic.List<MissionTask> missionProgressTasks)
        {
            this.missionProgressId = missionProgressId;
            this.missionProgressSecondsToFinish = missionProgressSecondsToFinish;
            this.missionProgressTasks = missionProgressTasks;
        }

        public void Apply(MainView view)
        {
            view.Prepare(missionProgressId, missionProgressSecondsToFinish, missionProgressTasks);
        }
    }

    public class TimedUpViewBundle : ViewBundle<MissionTimedUpPopup>
    {
        public void Apply(MissionTimedUpPopup view)
        {
        }
    }

    public class NewMissionViewBundle : ViewBundle<NewMissionPopup>
    {
        private readonly Action onGoToMissionsButtonPressed;

        public NewMissionViewBundle(Action onGoToMissionsButtonPressed)
        {
            this.onGoToMissionsButtonPressed = onGoToMissionsButtonPressed;
        }
        
        public void Apply(NewMissionPopup view)
        {
            // Assigns the stored action as the popup's handler, replacing any it had before.
            view.OnGoToMissions = onGoToMissionsButtonPressed;
        }
    }
}
