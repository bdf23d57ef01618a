/*
 * Builds the missions feature's shared services, each through DependencyProvider.GetOrInstanciate
 * with a factory lambda tied to the requested type. The lambdas read their collaborators from
 * MissionConfigurationProvider, whose values the MissionModule constructor sets, so that
 * constructor has to run before any lambda here is invoked.
 */
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Missions.Infrastructure.Provider;

namespace Garvotor.Sylania.Missions.Infrastructure.Provider
{
    public class MissionsServiceProvider
    {
        /// <summary>
        /// Unlike the other services, the repository is built with no configured collaborators.
        /// </summary>
        public static MissionProgressRepository ProvideMissionRepository()
        {
            return DependencyProvider.GetOrInstanciate<MissionProgressRepository>(() => new MissionProgressRepository());
        }

        /// <summary>
        /// Callers see only the MissionsGateway type, while the instance built is an
        /// HttpMissionGateway using the configured URL resolver and HTTP gateway.
        /// </summary>
        public static MissionsGateway ProvideMissionsGateway()
        {
            return DependencyProvider.GetOrInstanciate<MissionsGateway>(() => new HttpMissionGateway(
                    MissionConfigurationProvider.ProvideUrlResolver(),
                    MissionConfigurationProvider.ProvideHttpGateway()
                )
            );
        }

        public static MissionMetrics ProvideMissionMetrics()
        {
            return DependencyProvider.GetOrInstanciate<MissionMetrics>(() => new MissionMetricsLogger(
                MissionConfigurationProvider.ProvideEventLogger()
            ));
        }

        public static MissionWidgetNavigator ProvideMissionNavigator()
        {
            return DependencyProvider.GetOrInstanciate<MissionWidgetNavigator>(() =>
                    new MissionWidgetNavigator(
                        MissionConfigurationProvider.ProvideNavigator(),
                        MissionConfigurationProvider.ProvideNavigatorGateway()
                    )
            );
        }
    }
}
