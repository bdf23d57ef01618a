/*
 * Builds a ProgressWidgetPresenter for a given view from the dependencies registered in
 * ProgressConfigurationProvider, so every one of its setters must have run first.
 */
using Garvotor.Sylania.Progress.Presentation.Widget;
using UniRx;

namespace Garvotor.Sylania.Progress.Infrastructure.Provider
{
    internal static class ProgressPresenterProvider
    {
        public static void ProvideProgressWidgetPresenter(ProgressWidgetView widgetView)
        {
            // The presenter is neither stored nor returned. The arguments follow the constructor's
            // parameter order and end with UniRx's default scheduler for time-based operations.
            // The retrieve-progress argument is the cached variant stored by
            // SetRetrieveUserProgressAction.
            new ProgressWidgetPresenter(
                widgetView,
                ProgressConfigurationProvider.ProvideCharacterModal(),
                ProgressConfigurationProvider.ProvideCongratulationsModal(),
                ProgressConfigurationProvider.ProvideProgressPresenterService(),
                ProgressConfigurationProvider.ProvideAdvanceStageAction(),
                ProgressConfigurationProvider.ProvideRetrieveUserProgressAction(),
                ProgressConfigurationProvider.ProvideRetrieveStagesAction(),
                ProgressConfigurationProvider.ProvideAddCurrencyAction(),
                ProgressConfigurationProvider.ProvideMetrics(),
                ProgressConfigurationProvider.ProvideAppSettingsService(),
                ProgressConfigurationProvider.ProvideInventoryService(),
                ProgressConfigurationProvider.ProvideTutorialEventPublisher(),
                ProgressConfigurationProvider.ProvideHomeNavigator(),
                ProgressConfigurationProvider.ProvideHomeProgressAnimation(),
                ProgressConfigurationProvider.ProvideBackgroundSpinnerLoader(),
                Scheduler.DefaultSchedulers.TimeBasedOperations
            );
        }
    }
}
