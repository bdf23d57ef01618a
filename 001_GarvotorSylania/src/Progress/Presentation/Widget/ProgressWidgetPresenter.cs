/*
 * The home progress widget. Once the inventory subscription finishes, an update fetches the
 * progress once, builds the animation steps and saves the new checkpoint. It then shows the first
 * step at once and plays the rest one after another. If any step completed a stage, it opens the
 * congratulations popup, advances the stage behind the loader and tells the home navigator;
 * otherwise it publishes the progress tutorial event. Showing sets the level fields, and the
 * character button and modal handlers read them. Every subscription is dropped when the view
 * hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Utils;
using UniRx;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    /// <summary>
    /// The home progress widget: on each update it fetches the progress and plays, point by point
    /// from the last progress shown, the bar, the crowns and the characters reached; a completed
    /// stage opens the congratulations popup, advances the stage and shows the new collection.
    /// </summary>
    public class ProgressWidgetPresenter
    {
        private static readonly TimeSpan StepDelay = TimeSpan.FromSeconds(0.1);

        private readonly ProgressWidgetView view;
        private readonly LazyInit<ProgressCharacterModal> characterModal;
        private readonly LazyInit<ProgressCongratulationsModal> congratulationsModal;
        private readonly ProgressPresenterService progressPresenterService;
        private readonly AdvanceStage advanceStage;
        private readonly RetrieveUserProgress retrieveUserProgress;
        private readonly Metrics metrics;
        private readonly AppSettingsService appSettingsService;
        private readonly InventoryService inventoryService;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly HomeNavigator homeNavigator;
        private readonly HomeProgressAnimation homeProgressAnimation;
        private readonly LoaderView loader;
        private readonly IScheduler scheduler;
        private readonly CompositeDisposable subscriptions = new CompositeDisposable();

        /// <summary>
        /// Set while showing. The selection handlers turn a button index into a level with them:
        /// firstLevel 5 and index 2 give level 7.
        /// </summary>
        private int stageNumber;
        private int firstLevel;
        private int currentLevel;
        private int charactersEnabled;
        private int selectedIndex;

        public ProgressWidgetPresenter(ProgressWidgetView view,
            LazyInit<ProgressCharacterModal> characterModal,
            LazyInit<ProgressCongratulationsModal> congratulationsModal,
            ProgressPresenterService progressPresenterService, AdvanceStage advanceStage,
            RetrieveUserProgress retrieveUserProgress, RetrieveStages retrieveStages, AddCurrency addCurrency,
            Metrics metrics, AppSettingsService appSettingsService, InventoryService inventoryService,
            TutorialEventPublisher tutorialEventPublisher, HomeNavigator homeNavigator,
            HomeProgressAnimation homeProgressAnimation, LoaderView loader, IScheduler scheduler)
        {
            this.view = view;
            this.characterModal = characterModal;
            this.congratulationsModal = congratulationsModal;
            this.progressPresenterService = progressPresenterService;
            this.advanceStage = advanceStage;
            this.retrieveUserProgress = retrieveUserProgress;
            this.metrics = metrics;
            this.appSettingsService = appSettingsService;
            this.inventoryService = inventoryService;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.homeNavigator = homeNavigator;
            this.homeProgressAnimation = homeProgressAnimation;
            this.loader = loader;
            this.scheduler = scheduler;

            view.OnUpdateRequested += OnUpdateRequested;
            view.OnButtonSelected += OnButtonSelected;
            view.OnMainCharacterClick += OnMainCharacterClick;
            view.OnHide += subscriptions.Clear;
        }

        private void OnUpdateRequested(Subscription<Unit> inventorySubscription)
        {
            // Loading shows at once. If the fetch or the update emits nothing, DefaultIfEmpty
            // still sends STAGE_NOT_UNLOCKED to FinishUpdate.
            view.ShowLoading();
            // The view makes its result stream only after raising the request, so the update
            // starts on a later tick, once the inventory is up to date.
            inventorySubscription.DoOnFinish(() => subscriptions.Add(
                Observable.Timer(TimeSpan.Zero, scheduler)
                    .SelectMany(_ => retrieveUserProgress.Execute().Take(1))
                    .SelectMany(progress => Update(progress))
                    .DefaultIfEmpty(new Result(Status.STAGE_NOT_UNLOCKED))
                    .Subscribe(view.FinishUpdate)));
        }

        private IObservable<Result> Update(UserProgress progress)
        {
            if (!progress.IsInProgress())
            {
                progressPresenterService.SaveCheckpoint(progress);
                view.ShowFinished();
                view.ShowIdle();
                return Observable.Return(new Result(Status.STAGE_NOT_UNLOCKED));
            }

            // The sequence is built before this progress is saved as the checkpoint.
            // stageCompleted is read from the full list before the list may be replaced below.
            var steps = progressPresenterService.GetProgressSequence(progress).Build();
            progressPresenterService.SaveCheckpoint(progress);
            var stageCompleted = steps.Any(step => step.StageCompleted);
            // With no steps, or with animation off, only a snapshot of the new progress is shown,
            // while the stage-completed branch still follows the earlier flag.
            if (steps.Count == 0 || !homeProgressAnimation.IsEnabled())
            {
                steps = new List<ProgressStep> { new ProgressStep { Progress = progress, Snapshot = true } };
            }

            view.Open();
            // Step 0 is shown instantly, without animation.
            ShowSnapshot(steps[0].Progress);
            // Defer starts each later step's timer only after the previous step completes, so
            // three steps give two animated steps at least 0.1 s apart. DefaultIfEmpty stops Last
            // from failing when there is a single step.
            return steps.Skip(1).Select(step => Observable.Defer(() => ShowStep(step))).Concat()
                .DefaultIfEmpty(Unit.Default)
                .Last()
                .SelectMany(_ => stageCompleted ? UnlockNextStage() : ShowProgressTutorial(progress))
                .Do(_ => view.ShowIdle());
        }

        private void ShowSnapshot(UserProgress progress)
        {
            var stage = progress.GetStage().Value;
            stageNumber = stage.StageNumber;
            // firstLevel is the highest level needing 0 points or fewer, or the lowest level if
            // none does. For example, {5:0, 6:100, 7:250} gives 5.
            firstLevel = stage.GetLevelFromPoints(0);
            view.ShowInProgress();
            view.SetStage(stageNumber, firstLevel);
            ShowLevel(progress.GetLevel());
            // The bar is set without animation; Subscribe is needed to run the returned stream.
            view.SetBarProgress(progress.GetPoints(), PointsForNextLevel(progress), false).Subscribe();
        }

        private IObservable<Unit> ShowStep(ProgressStep step)
        {
            var progress = step.Progress;
            return Observable.Timer(StepDelay, scheduler)
                .SelectMany(_ => view.AnimateCrown())
                .SelectMany(_ => view.SetBarProgress(progress.GetPoints(), PointsForNextLevel(progress), true))
                .Do(_ =>
                {
                    if (step.LevelChanged) LevelUp(progress.GetLevel());
                });
        }

        private void LevelUp(int level)
        {
            ShowLevel(level);
            metrics.ProgressLevelUp(level, stageNumber, LevelReward(level));
            metrics.ProgressBalance(level, inventoryService.Get(Currency.Crowns));
            subscriptions.Add(tutorialEventPublisher.DoPublish(new ShowUnlockedLevelEvent()).Subscribe());
        }

        private void ShowLevel(int level)
        {
            currentLevel = level;
            // The characters unlocked count from firstLevel: level 7 with firstLevel 5 enables 3
            // and selects index 2, while a level below firstLevel enables none and selects 0.
            charactersEnabled = Math.Max(0, level - firstLevel + 1);
            view.UpdatePlayerLevel(level);
            view.EnableCharacters(charactersEnabled);
            view.SelectButton(Math.Max(0, charactersEnabled - 1));
        }

        private static int PointsForNextLevel(UserProgress progress)
        {
            // The bar's target is the next level's points. Past the stage's last level, Stage
            // gives its maximum, so the bar fills to the stage total.
            return progress.GetStage().Value.GetPointsNeededForLevel(progress.GetLevel() + 1);
        }

        private int LevelReward(int level)
        {
            // Sums the reward quantities of every entry for this level; a level with no entry
            // gives 0.
            return appSettingsService.Get().UserProgress.LevelRewards.Levels
                .Where(levelConfig => levelConfig.Level == level)
                .SelectMany(levelConfig => levelConfig.Rewards)
                .Sum(reward => reward.quantity);
        }

        private IObservable<Result> UnlockNextStage()
        {
            metrics.UnlockCollectionProgress(stageNumber);
            // The stage advances only after the popup closes. If the advance emits nothing, the
            // navigator is not called, and the default result from OnUpdateRequested applies.
            return congratulationsModal.Get().ShowUntilClosed()
                .SelectMany(_ => loader.SetupObservable(advanceStage.Execute()))
                .Do(homeNavigator.OnNewCollectionUnlocked)
                .Select(_ => new Result(Status.STAGE_UNLOCKED));
        }

        private IObservable<Result> ShowProgressTutorial(UserProgress progress)
        {
            // DefaultIfEmpty with Last waits for the publish to complete and yields one result
            // even when it emits nothing.
            return tutorialEventPublisher.DoPublish(new ShowProgressEvent(progress))
                .DefaultIfEmpty(false)
                .Last()
                .Select(_ => new Result(Status.STAGE_NOT_UNLOCKED));
        }

        private void OnButtonSelected(int index, bool enabled, bool skipAnimation)
        {
            selectedIndex = index;
            // Index 0 is firstLevel's character, and the position passed after the level is
            // one-based: index 2 gives position 3.
            view.SetMainCharacter(stageNumber, firstLevel + index, index + 1, enabled, skipAnimation);
        }

        private void OnMainCharacterClick()
        {
            // An index below charactersEnabled is unlocked: with 3 enabled, indexes 0 to 2 are
            // unlocked and the rest open as locked.
            var enabled = selectedIndex < charactersEnabled;
            metrics.ShowCharacterDetail(!enabled, currentLevel);
            var modal = characterModal.Get();
            subscriptions.Add(modal.ShowCharacterDetail(firstLevel + selectedIndex, enabled)
                .SelectMany(_ => modal.WaitToClose())
                .Subscribe());
        }
    }
}
