/*
 * Drives the streaks-mode main screen by reacting to the view's open, hide, back and start events.
 * Each open path gets a Challenge, either fetched behind the loader or handed in by the view, then
 * fills the stage widgets, places the arrow and marks stages as won, selected or pending. A
 * countdown writes the remaining time to the view, and at zero it drops all subscriptions,
 * refreshes the view and fetches the challenge again. Subscriptions share one Disposer, which is
 * disposed on hide, on refresh and when a game is requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Extensions;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.StreaksMode.Core;
using Garvotor.Sylania.StreaksMode.Core.Actions;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Presentation.Navigation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public class StreaksMainPresenter
    {
        private readonly StreaksModeScreen view;
        private readonly StreaksInventoryGateway inventoryGateway;
        /// <summary>
        /// Holds the challenge request, timer, initial-animation and start-game subscriptions, so
        /// one Dispose stops them all.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly OutOfLivesPresenter outOfLivesPresenter;
        private readonly StreaksModeMainNavigator navigator;
        private readonly Func<IObservable<Challenge>> getChallenge;
        private readonly Func<IObservable<StreaksModeGame>> startGame;
        private readonly StreaksRulesPresenterService streaksRulesPresenterService;
        private readonly Func<bool> isLivesEnabled;
        private readonly Metrics metrics;
        /// <summary>
        /// Last challenge passed to SetChallengeDetails. GoToQuestions sends it to the question
        /// screen, and it stays null until a challenge arrives.
        /// </summary>
        private Challenge challenge;
        private readonly List<StageWidget> stageWidgets;

        protected StreaksMainPresenter()
        {
            
        }

        public StreaksMainPresenter(StreaksModeScreen view,
            StartGame startAction,
            GetChallenge getChallengeAction,
            StreaksInventoryGateway inventoryGateway,
            OutOfLivesPresenter outOfLivesPresenter,
            StreaksModeMainNavigator navigator,
            StreaksRulesPresenterService streaksRulesPresenterService,
            Metrics theMetrics, LoaderView loader,
            GameSettingsWidgetPresenterFactory gameSettingsWidgetPresenterFactory)
        {
            this.view = view;
            this.inventoryGateway = inventoryGateway;
            this.outOfLivesPresenter = outOfLivesPresenter;
            this.navigator = navigator;
            this.streaksRulesPresenterService = streaksRulesPresenterService;
            metrics = theMetrics;

            // Wrapped in factories so each call runs the action again with the loader shown while
            // it is pending.
            startGame = () => startAction.Execute().ShowLoading(loader);
            getChallenge = () => getChallengeAction.Execute().ShowLoading(loader);
            
            // Fetched once; every stage index used below is a position in this list.
            stageWidgets = view.GetStages();

            view.OnBackButtonClick += GoBack;
            view.OnGameStartButtonClick += OnGameStartClick;
            view.OnViewOpenedEmpty += PresentEmpty;
            view.OnViewOpenedAfterLosing += PresentAfterLosing;
            view.OnViewOpenedWithStageAdvance += PresentWithStageAdvance;
            view.OnViewHidden += OnViewHidden;
            // The settings widget's rules button opens the modal without recording it as shown,
            // unlike the first-time path.
            var gameSettingsWidgetPresenter = gameSettingsWidgetPresenterFactory.Create(view.GetGameSettingsWidget());
            gameSettingsWidgetPresenter.OnRules += OnRulesButtonClick;
        }

        private void PresentEmpty()
        {
            PlayInitialAnimation();
            RequestChallengeData();
            PrepareOutOfLivesRewardedVideo();
        }

        private void PresentAfterLosing(Challenge theChallenge)
        {
            SetChallengeDetails(theChallenge);
            SetStagesInitialState(theChallenge);
            PrepareOutOfLivesRewardedVideo();
        }

        private void PresentWithStageAdvance(Challenge theChallenge)
        {
            SetChallengeDetails(theChallenge);
            PlayAdvanceAnimation(theChallenge);
            PrepareOutOfLivesRewardedVideo();
        }

        /// <summary>
        /// The reward video is prepared only when the player lacks lives, ahead of a possible
        /// out-of-lives prompt.
        /// </summary>
        private void PrepareOutOfLivesRewardedVideo()
        {
            if (!inventoryGateway.HasEnoughLives())
            {
                outOfLivesPresenter.PrepareVideoReward();
            }
        }

        /// <summary>
        /// The rules modal opens after the animation emits, and only while the service still asks
        /// for it. RulesModalShown records the showing so later opens skip it.
        /// </summary>
        public void PlayInitialAnimation()
        {
            var subscription = view.PlayInitialAnimation()
                .Where(_ => streaksRulesPresenterService.ShouldShowRules())
                .Do(_ => ShowRulesForTheFirstTime())
                .Subscribe();
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Details are stored before the stage state is set, so the challenge field is filled by
        /// the time the player can start.
        /// </summary>
        private void RequestChallengeData()
        {
            var subscription = getChallenge()
                .Do(SetChallengeDetails)
                .Do(SetStagesInitialState)
                .Subscribe();
            subscriptions.Add(subscription);
        }

        private void ShowRulesForTheFirstTime()
        {
            view.OpenRulesModal();
            streaksRulesPresenterService.RulesModalShown();
        }

        private void OnRulesButtonClick()
        {
            view.OpenRulesModal();
        }

        private void SetChallengeDetails(Challenge theChallenge)
        {
            challenge = theChallenge;
            SetStagesValues(challenge.Stages);
            StartTimer(challenge.RemainingTime);
        }

        /// <summary>
        /// Example with 3 widgets: if completed, the arrow sits on index 2 and snapshot(3) selects
        /// none and marks all won. If CurrentStage is 1, stage 0 is won, 1 selected and 2 pending.
        /// </summary>
        private void SetStagesInitialState(Challenge challenge)
        {
            if (challenge.Completed)
            {
                SetArrowsPosition(stageWidgets.Count - 1).Subscribe();
                SetStagesSnapshot(stageWidgets.Count);
            }
            else
            {
                SetArrowsPosition(challenge.CurrentStage).Subscribe();
                SetStagesSnapshot(challenge.CurrentStage);
            }
        }

        private IObservable<Unit> SetArrowsPosition(int currentStage)
        {
            return view.SetArrowPosition(currentStage);
        }

        /// <summary>
        /// Example with 3 widgets and CurrentStage 2, not completed: stage 1 is shown as current,
        /// plays its win animation and effects, then the arrow moves to 2 and it unlocks. If
        /// completed, unlockedStage is 3, stage 2 wins and nothing unlocks.
        /// </summary>
        private void PlayAdvanceAnimation(Challenge challenge)
        {
            var unlockedStage = challenge.Completed ? stageWidgets.Count : challenge.CurrentStage;
            var completedStage = unlockedStage - 1;
            var completedStageWidget = stageWidgets[completedStage];

            SetArrowsPosition(completedStage).Subscribe();
            SetStagesSnapshot(completedStage);

            var playAnimation = completedStageWidget.PlayWinAnimation()
                .Do(_ =>
                {
                    completedStageWidget.ShowWinVfx();
                    view.PlayConfettis();
                });

            if (!challenge.Completed)
            {
                playAnimation = playAnimation.Do(_ => UnlockNewStage(unlockedStage));
            }

            playAnimation.Subscribe();
        }

        private void UnlockNewStage(int unlockedStage)
        {
            // The unlock animation waits until the arrow movement observable emits.
            SetArrowsPosition(unlockedStage).Subscribe(_ => { stageWidgets[unlockedStage].PlayUnlockAnimation(); });
        }

        /// <summary>
        /// The first update shows the value at once. A zero value has already triggered Refresh
        /// inside UpdateTimer, so no timer is started.
        /// </summary>
        private void StartTimer(int remainingTime)
        {
            UpdateTimer(remainingTime);
            if (remainingTime == 0) return;
            var timer = SecondsTimer.Create(remainingTime);
            var subscription = timer.Subscribe(UpdateTimer);
            subscriptions.Add(subscription);
        }

        /// <summary>
        /// Receives each tick from the timer as well as the initial value. Reaching zero reloads
        /// the challenge.
        /// </summary>
        public void UpdateTimer(int remainingTime)
        {
            var remainingTimeFormattedText =
                StringTimeFormatter.FormatToHoursMinutesAndSeconds(TimeSpan.FromSeconds(remainingTime), true);
            view.UpdateTime(remainingTimeFormattedText);
            if (remainingTime == 0)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Disposing first stops the old timer and animations before a new challenge request is
        /// added.
        /// </summary>
        private void Refresh()
        {
            subscriptions.Dispose();
            view.Refresh();
            RequestChallengeData();
        }

        /// <summary>
        /// Snapshot is a position: the index is selected, everything after it pending and
        /// everything before it won. An index equal to the widget count selects nothing.
        /// </summary>
        private void SetStagesSnapshot(int currentStage)
        {
            MarkAsSelected(currentStage);
            MarkFollowingStagesAsPending(currentStage);
            MarkPreviousStagesAsWon(currentStage);
        }

        private void MarkAsSelected(int index)
        {
            if (index < stageWidgets.Count)
            {
                stageWidgets[index].MarkAsSelected();
            }
        }

        private void MarkFollowingStagesAsPending(int currentStageIndex)
        {
            stageWidgets.Skip(currentStageIndex + 1).ForEach(stage => stage.MarkAsPending());
        }

        private void MarkPreviousStagesAsWon(int currentStageIndex)
        {
            stageWidgets.Take(currentStageIndex).ForEach(stage => stage.MarkAsWon());
        }

        /// <summary>
        /// Relies on there being at least as many widgets as stages. Extra widgets keep whatever
        /// setup they had.
        /// </summary>
        private void SetStagesValues(IList<Stage> stages)
        {
            for (var index = 0; index < stages.Count; index++)
            {
                var stage = stages[index];
                stageWidgets[index].Setup(stage.RequiredStreak, stage.Reward);
            }
        }

        /// <summary>
        /// Stops the timer and pending requests while the screen is not visible.
        /// </summary>
        private void OnViewHidden()
        {
            subscriptions.Dispose();
        }

        public void GoBack()
        {
            metrics.LeaveStreaksMode();
            navigator.GoBackToHome();
        }

        /// <summary>
        /// Lives are checked before any request. On success, existing subscriptions, including the
        /// countdown, are disposed and only the start request is kept. Navigation happens when a
        /// game emits, and the game value itself is not used.
        /// </summary>
        public void OnGameStartClick()
        {
            if (inventoryGateway.HasEnoughLives())
            {
                var subscription = startGame()
                    .Subscribe(game => { GoToQuestions(); });
                subscriptions.Dispose();
                subscriptions.Add(subscription);
            }
            else
            {
                // Tells the out-of-lives flow that the prompt came from streaks mode.
                outOfLivesPresenter.Present(global::Garvotor.Sylania.Inventory.Core.Domain.OutOfLivesReferral.StreaksMode);
            }
        }

        private void GoToQuestions()
        {
            navigator.GoToQuestionScreen(challenge);
        }
    }
}
