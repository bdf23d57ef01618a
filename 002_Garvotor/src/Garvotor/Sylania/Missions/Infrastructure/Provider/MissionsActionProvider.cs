/*
 * Assembles the missions use-case actions from the repository, gateway, metrics, error publisher
 * and configured gateways. Every method passes a construction lambda to
 * DependencyProvider.GetOrInstanciate under the action's type. Several actions are built from
 * others: NotifyIfNewMission from the cached retrieval and DoWhenMissionIsNew, and
 * RetrieveMissionWithCache from RetrieveMission.
 */
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Missions.Infrastructure.Provider
{
    public static class MissionsActionProvider
    {
        public static RetrieveMission ProvideRetrieveMission()
        {
            return DependencyProvider.GetOrInstanciate<RetrieveMission>(() =>
            {
                // Both inner actions receive these same locals, so they work against one
                // repository, one gateway and one error publisher instance.
                var missionRepository = MissionsServiceProvider.ProvideMissionRepository();
                var missionsGateway = MissionsServiceProvider.ProvideMissionsGateway();
                var errorPublisher = MissionConfigurationProvider.ProvideErrorPublisher();
                var navigateAndStartMission = new RetrieveAndStartMission(
                    missionRepository,
                    missionsGateway,
                    errorPublisher);
                var retrieveMissionFromServer = new RetrieveMissionFromServer(
                    missionRepository,
                    missionsGateway,
                    errorPublisher);
                // The value stored under RetrieveMission is a RetrieveMissionByTag, which receives
                // the feature checker gateway alongside the server retrieval and the
                // retrieve-and-start action.
                return new RetrieveMissionByTag(
                    DependencyProvider.Get<Missions.Shared.MissionsFeatureCheckerGateway>(),
                    retrieveMissionFromServer,
                    navigateAndStartMission);
            });
        }

        public static RetrieveMissionWithCache ProvideRetrieveMissionsWithCache()
        {
            // The wrapped RetrieveMission is read with DependencyProvider.Get, so it is whatever
            // instance is stored under that type when this lambda runs; this lambda does not build
            // one through ProvideRetrieveMission.
            return DependencyProvider.GetOrInstanciate<RetrieveMissionWithCache>(() =>
                new RetrieveMissionWithCache(
                    MissionsServiceProvider.ProvideMissionRepository(),
                    DependencyProvider.Get<RetrieveMission>()));
        }

        public static LoseMission ProvideLoseMission()
        {
            // LoseMission, StartMission and ClaimReward each take the missions gateway, the
            // metrics and the error publisher. LoseMission also takes the repository, and
            // ClaimReward also takes the inventory gateway.
            return DependencyProvider.GetOrInstanciate<LoseMission>(() =>
                new LoseMission(
                    MissionsServiceProvider.ProvideMissionsGateway(),
                    MissionsServiceProvider.ProvideMissionRepository(),
                    MissionsServiceProvider.ProvideMissionMetrics(),
                    MissionConfigurationProvider.ProvideErrorPublisher()));
        }

        public static StartMission ProvideStartMission()
        {
            return DependencyProvider.GetOrInstanciate<StartMission>(() =>
                new StartMission(
                    MissionsServiceProvider.ProvideMissionsGateway(),
                    MissionsServiceProvider.ProvideMissionMetrics(),
                    MissionConfigurationProvider.ProvideErrorPublisher()));
        }

        public static ClaimReward ProvideClaimReward()
        {
            return DependencyProvider.GetOrInstanciate<ClaimReward>(() =>
                new ClaimReward(
                    MissionsServiceProvider.ProvideMissionsGateway(),
                    DependencyProvider.Get<Missions.Shared.MissionInventoryGateway>(),
                    MissionsServiceProvider.ProvideMissionMetrics(),
                    MissionConfigurationProvider.ProvideErrorPublisher()));
        }

        public static DoWhenMissionIsNew ProvideShouldNotifyNewMission()
        {
            // Combines the feature checker gateway, LocalPersistence and the tutorial gateway
            // registered through SetTutorialEndedGateway.
            return DependencyProvider.GetOrInstanciate<DoWhenMissionIsNew>(() =>
                new DoWhenMissionIsNew(
                    MissionConfigurationProvider.ProvideMissionsFeatureCheckerGateway(),
                    DependencyProvider.Get<LocalPersistence>(),
                    MissionConfigurationProvider.ProvideTutorialEndedGateway()));
        }

        public static NotifyIfNewMission ProvideNotifyIfNewMission()
        {
            // Calls ProvideRetrieveMissionsWithCache and ProvideShouldNotifyNewMission, so
            // building this can also build those two when their lambdas run. It also reads the
            // MissionWidgetNavigator from DependencyProvider.
            return DependencyProvider.GetOrInstanciate<NotifyIfNewMission>(() =>
                new NotifyIfNewMission(
                    ProvideRetrieveMissionsWithCache(),
                    ProvideShouldNotifyNewMission(),
                    DependencyProvider.Get<MissionWidgetNavigator>()));
        }
    }
}
