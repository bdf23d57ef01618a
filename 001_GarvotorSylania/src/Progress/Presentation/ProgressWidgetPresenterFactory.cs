/*
 * Builds a ProgressWidgetPresenter for a given widget view, parent subscription disposer and
 * loader view, filling the rest of its constructor from services injected once into this factory.
 * Those services sit in readonly fields, so every presenter made by one factory instance gets the
 * same service objects. Only the per-call view, disposer and loader differ between presenters.
 * Create is virtual, so a subclass can replace how presenters are built.
 */
using System;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.AppRater;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Progress.Presentation
{
    public class ProgressWidgetPresenterFactory
    {
        private readonly ImageProvider collectionImageProvider;
        private readonly LazyInit<ProgressCharacterModal> characterModal;
        private readonly LazyInit<ProgressCongratulationsModal> congratulationsModal;
        private readonly ProgressPresenterService progressPresenterService;
        private readonly AdvanceStage advanceStage;
        private readonly AddCurrency addCurrency;
        private readonly RetrieveUserProgress retrieveUserProgress;
        private readonly AppSettingsService appSettingsService;
        private readonly InventoryService inventoryService;
        private readonly Metrics metrics;
        private readonly TutorialEventPublisher tutorialEventPublisher;
        private readonly SylaniaAppRater appRater;
        private readonly HomeNavigator homeNavigator;
        private readonly HomeProgressAnimation homeProgressAnimation;

        /// <summary>
        /// Leaves every field null, so it only lets a subclass be constructed without dependencies;
        /// the base Create on such an instance would pass null for each service.
        /// </summary>
        protected ProgressWidgetPresenterFactory()
        {
        }

        /// <summary>
        /// Parameters are stored as given, with no null checks, so a missing service only shows up
        /// once a presenter uses it. Note that retrieveUserProgressAction comes first here but is
        /// stored in the retrieveUserProgress field.
        /// </summary>
        public ProgressWidgetPresenterFactory(RetrieveUserProgress retrieveUserProgressAction,
            ImageProvider collectionImageProvider, 
            LazyInit<ProgressCharacterModal> characterModal,
            LazyInit<ProgressCongratulationsModal> congratulationsModal,
            ProgressPresenterService progressPresenterService,
            Metrics metrics,
            AdvanceStage advanceStage, 
            AddCurrency addCurrency,
            AppSettingsService appSettingsService,
            InventoryService inventoryService, 
            TutorialEventPublisher tutorialEventPublisher, 
            SylaniaAppRater appRater, 
            HomeNavigator homeNavigator, 
            HomeProgressAnimation homeProgressAnimation)
        {
            this.retrieveUserProgress = retrieveUserProgressAction;
            this.collectionImageProvider = collectionImageProvider;
            this.characterModal = characterModal;
            this.congratulationsModal = congratulationsModal;
            this.progressPresenterService = progressPresenterService;
            this.metrics = metrics;
            this.advanceStage = advanceStage;
            this.addCurrency = addCurrency;
            this.appSettingsService = appSettingsService;
            this.inventoryService = inventoryService;
            this.tutorialEventPublisher = tutorialEventPublisher;
            this.appRater = appRater;
            this.homeNavigator = homeNavigator;
            this.homeProgressAnimation = homeProgressAnimation;
        }

        public virtual ProgressWidgetPresenter Create(ProgressWidget progressView,
            Disposer parentSubscriptions, LoaderView loader)
        {
            // The argument order follows the presenter's constructor, not this factory's. For
            // example, retrieveUserProgress comes after advanceStage, metrics after addCurrency,
            // parentSubscriptions sits between the services, and loader comes last, so keep this
            // list in step with that constructor when either changes.
            return new ProgressWidgetPresenter(progressView, collectionImageProvider, characterModal,
                congratulationsModal, progressPresenterService, advanceStage,
                retrieveUserProgress,
                addCurrency,
                metrics,
                parentSubscriptions, 
                appSettingsService, 
                inventoryService, 
                tutorialEventPublisher, appRater, homeNavigator, homeProgressAnimation, loader);
        }
    }
}
