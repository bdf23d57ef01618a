/*
 * Shows the collections screen. Present stores the user's progress and the unlock flag, loads the
 * stage configs, shows the view with a back handler, and then, behind a spinner, fills a recycler
 * scroll list and focuses on the user's stage. The recycler is built on first use and calls
 * StageVisibility for items it reports. Visible items are handed to CollectionItemPresenter, and
 * each stage is recorded as shown, so its unlock animation plays only once per Present. The focus
 * index is counted back from the stage count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.UnityDelivery.Screen;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Progress.Presentation.Screen
{
    public class CollectionsPresenter : Hideable
    {
        /// <summary>
        /// Used to tell when the user's level has just closed a stage.
        /// </summary>
        private const int LevelsPerStage = 6;
        private readonly RecyclerScrollPresenter<UnityCollectionItem> collectionViews;
        private readonly CollectionItemPresenter collectionItemPresenter;
        private readonly RecyclerScrollPresenterFactory recyclerFactory;
        private readonly LazyInit<UnityCollectionsView> lazyView;
        private readonly RetrieveStages retrieveStages;
        private readonly MainNavigator mainNavigator;
        private readonly LoaderView spinnerLoader;
        private readonly Metrics metrics;

        /// <summary>
        /// Built lazily by GetRecycler and kept across Present calls, so its item callback keeps
        /// using this presenter's current fields.
        /// </summary>
        private RecyclerScrollPresenter<UnityCollectionItem> recycler;
        private List<StageConfig> stages = new List<StageConfig>();
        /// <summary>
        /// Stage numbers already passed to the item presenter since the last Present.
        /// </summary>
        private List<int> stagesShown = new List<int>();
        private UserProgress currentUserProgress;
        private bool stageUnlock;

        protected CollectionsPresenter() { }

        public CollectionsPresenter(LazyInit<UnityCollectionsView> lazyView,
            CollectionItemPresenter collectionItemPresenter,
            MainNavigator mainNavigator,
            RecyclerScrollPresenterFactory recyclerFactory,
            RetrieveStages retrieveStages,
            Metrics metrics,
            LoaderView spinnerLoader)
        {
            this.lazyView = lazyView;
            this.mainNavigator = mainNavigator;
            this.recyclerFactory = recyclerFactory;
            this.retrieveStages = retrieveStages;
            this.spinnerLoader = spinnerLoader;
            this.collectionItemPresenter = collectionItemPresenter;
            this.metrics = metrics;
        }

        public void Present(UserProgress userProgress, bool stageUnlock)
        {
            this.stageUnlock = stageUnlock;
            currentUserProgress = userProgress;
            // Reset here so that each new Present can replay the unlock animation.
            stagesShown = new List<int>();
            stages = retrieveStages.Execute();

            lazyView.Get().Show(() => { mainNavigator.OnGoBack(); });

            // Starting from ReturnUnit and using SelectMany defers ShowCollections until
            // subscription, so the metrics call and the recycler setup run inside the loading
            // call.
            Loader.Presentation.Loader.ShowLoading(
                    Observable.ReturnUnit()
                        .SelectMany(_ => ShowCollections()),
                    spinnerLoader,
                    null
                )
                .Subscribe();
        }

        public virtual void Hide()
        {
            lazyView.Get().Hide();
        }

        public Type GetViewType()
        {
            return typeof(UnityCollectionsView);
        }

        private UniRx.IObservable<Unit> ShowCollections()
        {
            metrics.ShowCollectionsScreen();
            int indexFocus = GetFocusIndex();
            // The focus index is computed first, and the unlock flag then decides whether the list
            // jumps straight there or scrolls in.
            return stageUnlock ? ShowWithUnlockAnimation(indexFocus) : ShowWithoutAnimation(indexFocus);
        }

        private int GetFocusIndex()
        {
            int stageNumber = GetStageNumber();
            int reversedIndex = ReverseIndex(stageNumber);
            return reversedIndex;
        }

        private int GetStageNumber()
        {
            // With no current stage, the highest stage number is used. The fallback argument is
            // evaluated on every call, even when a stage exists, so stages must not be empty or
            // Max throws.
            return currentUserProgress.GetStage()
                .Select(GetStageToShowWhenInProgress)
                .OrElse(GetStageToShowWhenFinished());
        }

        private int GetStageToShowWhenFinished()
        {
            return stages.Max(stage => stage.number);
        }

        private int GetStageToShowWhenInProgress(Stage stage)
        {
            int stageNumber = stage.StageNumber;
            // When the level is an exact multiple of 6, the level just ended a stage, so the
            // previous stage is shown. For example, level 12 in stage 3 shows stage 2. Level 0
            // also gives 0 here, but it ends no stage, so the current stage is shown.
            return GetCurrentLevelIndexInStage() == 0 && GetCurrentLevel() > 0
                ? stageNumber - 1
                : stageNumber;
        }

        private int GetCurrentLevel()
        {
            return currentUserProgress.GetLevel();
        }

        private int GetCurrentLevelIndexInStage()
        {
            return currentUserProgress.GetLevel() % LevelsPerStage;
        }

        private int ReverseIndex(int indexFocus)
        {
            // The index is counted from the end: with 10 stages, stage 3 gives 10 - 3 = 7.
            return stages.Count - indexFocus;
        }

        private UniRx.IObservable<Unit> ShowWithoutAnimation(int indexFocus)
        {
            // The list opens at the focus index, and the observable completes one second later.
            return Observable.ReturnUnit()
                .Do(_ => GetRecycler().Show(stages.Count, indexFocus))
                .Delay(TimeSpan.FromSeconds(1));
        }

        private UniRx.IObservable<Unit> ShowWithUnlockAnimation(int indexFocus)
        {
            // The list first opens one item past the focus, then after one second moves to the
            // focus. For example, focus 7 opens at 8 and goes to 7.
            return Observable.ReturnUnit()
                .Do(_ => GetRecycler().Show(stages.Count, indexFocus + 1))
                .Delay(TimeSpan.FromSeconds(1))
                .Do(_ => GetRecycler().GoTo(indexFocus, 1f));
        }

        private RecyclerScrollPresenter<UnityCollectionItem> GetRecycler()
        {
            return recycler ?? (recycler = CreateRecycler());
        }

        private RecyclerScrollPresenter<UnityCollectionItem> CreateRecycler()
        {
            var scrollView = lazyView.Get().GetScrollView();
            var instance = recyclerFactory.Create<UnityCollectionItem>(scrollView, StageVisibility);
            return instance;
        }

        /// <summary>
        /// Invoked by the recycler with an item and its index. Reports with setVisible false are
        /// ignored, and the index maps straight into stages.
        /// </summary>
        public void StageVisibility(UnityCollectionItem item, int index, bool setVisible)
        {
            if (!setVisible) return;

            var stage = stages[index];
            bool stageShown = stagesShown.Contains(stage.number);
            int stageNumber = GetStageNumber();
            int currentLevel = GetCurrentLevel();

            // The stage is recorded after Show, so its first display gets alreadyShown false and
            // later displays get true.
            collectionItemPresenter.Show(item, stage, stageUnlock, stageShown, stageNumber, currentLevel);
            stagesShown.Add(stage.number);

            UnloadUnusedAssets(stage);
        }

        private void UnloadUnusedAssets(StageConfig stage)
        {
            // Assets are unloaded once every tilePoolCount stages. With a pool count of 5, stages
            // 5, 10 and 15 trigger it. A pool count of 0 makes the modulo throw.
            int tilePoolCount = lazyView.Get().GetTilePoolCount();
            if (stage.number % tilePoolCount == 0)
            {
                lazyView.Get().UnloadUnusedAssets();
            }
        }
    }
}
