/*
 * Builds the missions presenters by pulling actions, services and configuration out of the other
 * providers. Each call constructs a new MissionWidgetPresenter or MainPresenter. The task
 * presenter factories they use are obtained through DependencyProvider.GetOrInstanciate with a
 * construction lambda. The configuration setters must have registered the navigator, loader view,
 * sound player, translator and gateways before these methods run.
 */
using Garvotor.Sylania.Missions.Presentation;
using Garvotor.Sylania.Missions.Presentation.Navigation;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.Missions.Infrastructure.Provider
{
    internal static class MissionPresenterProvider
    {
        internal static MissionWidgetPresenter ProvideMissionWidgetPresenter(
            MissionWidget missionWidget)
        {
            // The widget presenter gets both the plain and the cached mission retrieval, together
            // with the lose and start actions, the mission navigator, metrics, the loader view and
            // the feature checker gateway.
            return new MissionWidgetPresenter(
                missionWidget,
                MissionsActionProvider.ProvideRetrieveMission(),
                MissionsActionProvider.ProvideRetrieveMissionsWithCache(),
                MissionsActionProvider.ProvideLoseMission(),
                MissionsActionProvider.ProvideStartMission(),
                MissionsServiceProvider.ProvideMissionNavigator(),
                MissionsServiceProvider.ProvideMissionMetrics(),
                MissionConfigurationProvider.ProvideLoaderView(),
                MissionConfigurationProvider.ProvideMissionsFeatureCheckerGateway());
        }

        internal static MainPresenter ProvideMainPresenter(MainView view)
        {
            return CreateMainPresenter(view);
        }

        private static MainPresenter CreateMainPresenter(MainView view)
        {
            var navigator = MissionConfigurationProvider.ProvideNavigator();
            // Wraps the shared navigator, and is rebuilt for each presenter.
            var missionNavigator = new MainNavigator(navigator);
            // Unlike the widget presenter, this one takes the claim-reward action and two task
            // presenter factories, one of which handles tasks with targets.
            var presenter = new MainPresenter(
                view,
                missionNavigator,
                MissionConfigurationProvider.ProvideLoaderView(),
                DependencyProvider.Get<SoundPlayer>(),
                MissionsActionProvider.ProvideClaimReward(),
                MissionsActionProvider.ProvideRetrieveMission(),
                ProvideTaskPresenterFactory(),
                ProvideTaskWithTargetPresenterFactory(),
                MissionConfigurationProvider.ProvideMissionsFeatureCheckerGateway());

            return presenter;
        }

        private static DefaultTaskPresenterFactory ProvideTaskPresenterFactory()
        {
            // Both factories take the translator and the task navigator gateway. The lambda runs
            // only when GetOrInstanciate invokes it, so those two reads happen at that moment.
            return DependencyProvider.GetOrInstanciate<DefaultTaskPresenterFactory>(() =>
                new DefaultTaskPresenterFactory(
                    MissionConfigurationProvider.ProvideTranslator(),
                    MissionConfigurationProvider.ProvideTaskNavigatorGateway()));
        }

        private static TaskWithTargetPresenterFactory ProvideTaskWithTargetPresenterFactory()
        {
            return DependencyProvider.GetOrInstanciate<TaskWithTargetPresenterFactory>(() =>
                new TaskWithTargetPresenterFactory(
                    MissionConfigurationProvider.ProvideTranslator(),
                    MissionConfigurationProvider.ProvideTaskNavigatorGateway()));
        }
    }
}
