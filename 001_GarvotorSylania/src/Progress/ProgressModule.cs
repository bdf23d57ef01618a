/*
 * Hands the progress feature its collaborators by passing each argument of Init to the matching
 * static setter on ProgressConfigurationProvider. No state is kept in this class; everything Init
 * receives is held by that provider, where the widget side later reads it. Init therefore has to
 * run before any progress widget view wakes up, or that view finds nothing registered.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Home.Presentation.Navigation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.Infrastructure.Provider;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;

namespace Garvotor.Sylania.Progress
{
    /// <summary>
    /// Registers what the progress widget needs; a widget view that wakes up afterwards builds its
    /// presenter from it.
    /// </summary>
    public static class ProgressModule
    {
        /// <summary>
        /// Each parameter goes to exactly one setter, in parameter order, and nothing is checked or
        /// converted on the way. The two ImageProvider arguments are kept apart, one for the widget
        /// and one for the screen. The two modals arrive wrapped in LazyInit and are stored in that
        /// form.
        /// </summary>
        public static void Init(ImageProvider imageProviderForWidget, ImageProvider imageProviderForScreen,
            LazyInit<ProgressCharacterModal> characterModal, LazyInit<ProgressCongratulationsModal> congratulationsModal,
            ProgressPresenterService progressService, AdvanceStage advanceStageAction,
            RetrieveUserProgressWithCache retrieveUserProgressAction, RetrieveStages retrieveStagesAction,
            AddCurrency addCurrencyAction, Metrics metrics, AppSettingsService appSettingsService,
            InventoryService inventoryService, TutorialEventPublisher tutorialEventPublisher,
            HomeNavigator homeNavigator, HomeProgressAnimation homeProgressAnimation,
            LoaderView backgroundSpinnerLoader)
        {
            // Widget and screen image providers are registered separately, so a caller may pass
            // one instance to both or two different ones.
            ProgressConfigurationProvider.SetImageProviderForWidget(imageProviderForWidget);
            ProgressConfigurationProvider.SetImageProviderForScreen(imageProviderForScreen);
            ProgressConfigurationProvider.SetCharacterModal(characterModal);
            ProgressConfigurationProvider.SetCongratulationsModal(congratulationsModal);
            ProgressConfigurationProvider.SetProgressPresenterService(progressService);
            ProgressConfigurationProvider.SetAdvanceStageAction(advanceStageAction);
            ProgressConfigurationProvider.SetRetrieveUserProgressAction(retrieveUserProgressAction);
            ProgressConfigurationProvider.SetRetrieveStagesAction(retrieveStagesAction);
            ProgressConfigurationProvider.SetAddCurrencyAction(addCurrencyAction);
            ProgressConfigurationProvider.SetMetrics(metrics);
            ProgressConfigurationProvider.SetAppSettingsService(appSettingsService);
            ProgressConfigurationProvider.SetInventoryService(inventoryService);
            ProgressConfigurationProvider.SetTutorialEventPublisher(tutorialEventPublisher);
            ProgressConfigurationProvider.SetHomeNavigator(homeNavigator);
            ProgressConfigurationProvider.SetHomeProgressAnimation(homeProgressAnimation);
            // The background spinner loader is the last thing stored, and Init does nothing after
            // it.
            ProgressConfigurationProvider.SetBackgroundSpinnerLoader(backgroundSpinnerLoader);
        }
    }
}
