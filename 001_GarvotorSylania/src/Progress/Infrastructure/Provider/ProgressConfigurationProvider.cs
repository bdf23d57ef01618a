/*
 * Static registry for the progress feature's dependencies. Public setters store each one, and
 * internal getters hand them out, as ProgressPresenterProvider does when it builds the widget
 * presenter. The two image providers and the background spinner live in static fields of this
 * class. Every other dependency is stored and read through DependencyProvider, with the same type
 * argument on both sides. All setters must run before the getters are used, since nothing here
 * creates a missing dependency.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Tutorial.Presentation.Events;
using Garvotor.Sylania.Home.Presentation.Navigation;

namespace Garvotor.Sylania.Progress.Infrastructure.Provider
{
    public class ProgressConfigurationProvider
    {
        /// <summary>
        /// Null until SetImageProviderForWidget runs. A later call replaces the provider only for
        /// readers that come after it.
        /// </summary>
        private static ImageProvider imageProviderForWidget;
        /// <summary>
        /// Kept apart from the widget's provider, so the screen can use its own ImageProvider, for
        /// instance a ProgressImagesProvider with a different stage buffer.
        /// </summary>
        private static ImageProvider imageProviderForScreen;
        /// <summary>
        /// A plain static field like the image providers, returned unchanged by
        /// ProvideBackgroundSpinnerLoader.
        /// </summary>
        private static LoaderView backgroundSpinnerLoader;

        public static void SetImageProviderForWidget(ImageProvider imageProvider)
        {
            imageProviderForWidget = imageProvider;
        }

        internal static ImageProvider ProvideImageProviderForWidget()
        {
            return imageProviderForWidget;
        }

        public static void SetImageProviderForScreen(ImageProvider imageProvider)
        {
            imageProviderForScreen = imageProvider;
        }

        internal static ImageProvider ProvideImageProviderForScreen()
        {
            return imageProviderForScreen;
        }

        /// <summary>
        /// The modal is passed wrapped in LazyInit, and that wrapped type is the type argument on
        /// both Set and Get.
        /// </summary>
        public static void SetCharacterModal(LazyInit<ProgressCharacterModal> characterModal)
        {
            DependencyProvider.Set<LazyInit<ProgressCharacterModal>>(characterModal);
        }

        /// <summary>
        /// Getters are internal, so only code in this assembly, such as ProgressPresenterProvider,
        /// reads dependencies back. The public setters allow registration from other assemblies.
        /// </summary>
        internal static LazyInit<ProgressCharacterModal> ProvideCharacterModal()
        {
            return DependencyProvider.Get<LazyInit<ProgressCharacterModal>>();
        }
        
        public static void SetCongratulationsModal(LazyInit<ProgressCongratulationsModal> congratulationsModal)
        {
            DependencyProvider.Set<LazyInit<ProgressCongratulationsModal>>(congratulationsModal);
        }

        internal static LazyInit<ProgressCongratulationsModal> ProvideCongratulationsModal()
        {
            return DependencyProvider.Get<LazyInit<ProgressCongratulationsModal>>();
        }

        /// <summary>
        /// Each pair from here on has the same shape: the setter's parameter type is the type
        /// argument that the matching getter passes to DependencyProvider.Get.
        /// </summary>
        public static void SetProgressPresenterService(ProgressPresenterService progressService)
        {
            DependencyProvider.Set<ProgressPresenterService>(progressService);
        }

        internal static ProgressPresenterService ProvideProgressPresenterService()
        {
            return DependencyProvider.Get<ProgressPresenterService>();
        }

        public static void SetAdvanceStageAction(AdvanceStage advanceStageAction)
        {
            DependencyProvider.Set<AdvanceStage>(advanceStageAction);
        }

        internal static AdvanceStage ProvideAdvanceStageAction()
        {
            return DependencyProvider.Get<AdvanceStage>();
        }

        /// <summary>
        /// Stored under the concrete RetrieveUserProgressWithCache type.
        /// ProvideRetrieveUserProgressAction reads that same type and returns it typed as
        /// RetrieveUserProgress.
        /// </summary>
        public static void SetRetrieveUserProgressAction(RetrieveUserProgressWithCache retrieveUserProgressAction)
        {
            DependencyProvider.Set<RetrieveUserProgressWithCache>(retrieveUserProgressAction);
        }

        internal static RetrieveUserProgress ProvideRetrieveUserProgressAction()
        {
            return DependencyProvider.Get<RetrieveUserProgressWithCache>();
        }

        public static void SetRetrieveStagesAction(RetrieveStages retrieveStagesAction)
        {
            DependencyProvider.Set<RetrieveStages>(retrieveStagesAction);
        }

        internal static RetrieveStages ProvideRetrieveStagesAction()
        {
            return DependencyProvider.Get<RetrieveStages>();
        }

        public static void SetAddCurrencyAction(AddCurrency addCurrencyAction)
        {
            DependencyProvider.Set<AddCurrency>(addCurrencyAction);
        }

        internal static AddCurrency ProvideAddCurrencyAction()
        {
            return DependencyProvider.Get<AddCurrency>();
        }

        public static void SetMetrics(Metrics metrics)
        {
            DependencyProvider.Set<Metrics>(metrics);
        }

        internal static Metrics ProvideMetrics()
        {
            return DependencyProvider.Get<Metrics>();
        }

        public static void SetAppSettingsService(AppSettingsService appSettingsService)
        {
            DependencyProvider.Set<AppSettingsService>(appSettingsService);
        }

        internal static AppSettingsService ProvideAppSettingsService()
        {
            return DependencyProvider.Get<AppSettingsService>();
        }

        public static void SetInventoryService(InventoryService inventoryService)
        {
            DependencyProvider.Set<InventoryService>(inventoryService);
        }

        internal static InventoryService ProvideInventoryService()
        {
            return DependencyProvider.Get<InventoryService>();
        }

        public static void SetTutorialEventPublisher(TutorialEventPublisher tutorialEventPublisher)
        {
            DependencyProvider.Set<TutorialEventPublisher>(tutorialEventPublisher);
        }

        internal static TutorialEventPublisher ProvideTutorialEventPublisher()
        {
            return DependencyProvider.Get<TutorialEventPublisher>();
        }

        public static void SetHomeNavigator(HomeNavigator homeNavigator)
        {
            DependencyProvider.Set<HomeNavigator>(homeNavigator);
        }
        
        internal static HomeNavigator ProvideHomeNavigator()
        {
            return DependencyProvider.Get<HomeNavigator>();
        }

        public static void SetHomeProgressAnimation(HomeProgressAnimation homeProgressAnimation)
        {
            DependencyProvider.Set<HomeProgressAnimation>(homeProgressAnimation);
        }

        internal static HomeProgressAnimation ProvideHomeProgressAnimation()
        {
            return DependencyProvider.Get<HomeProgressAnimation>();
        }

        /// <summary>
        /// Kept in a static field rather than in DependencyProvider, so
        /// ProvideBackgroundSpinnerLoader returns null until this runs.
        /// </summary>
        public static void SetBackgroundSpinnerLoader(LoaderView spinnerLoader)
        {
            backgroundSpinnerLoader = spinnerLoader;
        }

        internal static LoaderView ProvideBackgroundSpinnerLoader()
        {
            return backgroundSpinnerLoader;
        }
    }
}
