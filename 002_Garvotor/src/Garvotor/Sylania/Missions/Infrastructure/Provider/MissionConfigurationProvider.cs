/*
 * Acts as a static registry for the missions feature's dependencies, all kept in the shared
 * DependencyProvider under their type. Host code calls the Set methods to register services, views
 * and gateways. The Provide methods read those values back for the other providers in this
 * namespace when they build presenters and actions. Because those reads happen at build time, each
 * setter must have run before the first Provide call that needs its value.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Missions.Infrastructure.Provider
{
    public class MissionConfigurationProvider
    {
        public static void SetEventLogger(EventLogger eventLogger)
        {
            DependencyProvider.Set(eventLogger);
        }

        internal static EventLogger ProvideEventLogger()
        {
            return DependencyProvider.Get<EventLogger>();
        }

        public static void SetUrlResolver(UrlResolver urlResolver)
        {
            DependencyProvider.Set(urlResolver);
        }

        internal static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        public static void SetHttpGateway(HttpGateway httpGateway)
        {
            DependencyProvider.Set(httpGateway);
        }

        internal static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static void SetErrorPublisher(Subject<System.Exception> errorPublisher)
        {
            DependencyProvider.Set(errorPublisher);
        }

        /// <summary>
        /// The error channel is stored as a Subject but returned typed as IObserver, so callers of
        /// this method see only the side that accepts exceptions.
        /// </summary>
        public static IObserver<System.Exception> ProvideErrorPublisher()
        {
            return DependencyProvider.Get<Subject<System.Exception>>();
        }

        public static void SetTranslator(Translator translator)
        {
            DependencyProvider.Set(translator);
        }

        public static Translator ProvideTranslator()
        {
            return DependencyProvider.Get<Translator>();
        }

        public static void SetLoaderView(BackgroundSpinnerLoaderView loaderView)
        {
            DependencyProvider.Set(loaderView);
        }

        /// <summary>
        /// Reads back under the concrete BackgroundSpinnerLoaderView type that SetLoaderView
        /// stored, then returns it typed as LoaderView.
        /// </summary>
        public static LoaderView ProvideLoaderView()
        {
            return DependencyProvider.Get<BackgroundSpinnerLoaderView>();
        }

        public static void SetMissionTimedUpPopup(MissionTimedUpPopup missionTimedUpPopup)
        {
            DependencyProvider.Set(missionTimedUpPopup);
        }

        internal static MissionTimedUpPopup ProvideMissionTimeUpPopup()
        {
            return DependencyProvider.Get<MissionTimedUpPopup>();
        }

        public static void SetNavigator(Navigator navigator)
        {
            DependencyProvider.Set(navigator);
        }

        internal static Navigator ProvideNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }

        /// <summary>
        /// SoundPlayer has no matching Provide method here; MissionPresenterProvider reads it with
        /// DependencyProvider.Get&lt;SoundPlayer&gt;.
        /// </summary>
        public static void SetSoundPlayer(SoundPlayer soundPlayer)
        {
            DependencyProvider.Set(soundPlayer);
        }

        /// <summary>
        /// The ClaimReward factory in MissionsActionProvider reads a MissionInventoryGateway from
        /// DependencyProvider.
        /// </summary>
        public static void SetMissionInventoryGateway(MissionInventoryGateway missionInventoryGateway)
        {
            DependencyProvider.Set(missionInventoryGateway);
        }

        /// <summary>
        /// Stored as LazyInit&lt;MainView&gt;, not as MainView, so a reader must ask for the
        /// LazyInit type. The same holds for the win modal below.
        /// </summary>
        public static void SetMainView(LazyInit<UnityDelivery.Views.MainView> missionsMainView)
        {
            DependencyProvider.Set(missionsMainView);
        }

        public static void SetMissionWinModal(LazyInit<MissionWinModal> missionWinModal)
        {
            DependencyProvider.Set(missionWinModal);
        }

        /// <summary>
        /// Stored under MissionNavigatorGateway, separately from the Navigator that SetNavigator
        /// registers.
        /// </summary>
        public static void SetMissionNavigatorGateway(MissionNavigatorGateway navigator)
        {
            DependencyProvider.Set(navigator);
        }

        public static MissionNavigatorGateway ProvideNavigatorGateway()
        {
            return DependencyProvider.Get<MissionNavigatorGateway>();
        }

        public static void SetMissionsFeatureCheckerGateway(MissionsFeatureCheckerGateway missionsFeatureChecker)
        {
            DependencyProvider.Set(missionsFeatureChecker);
        }

        public static MissionsFeatureCheckerGateway ProvideMissionsFeatureCheckerGateway()
        {
            return DependencyProvider.Get<MissionsFeatureCheckerGateway>();
        }

        public static void SetTaskNavigatorGateway(TaskToTargetNavigatorGateway taskToTargetNavigatorGateway)
        {
            DependencyProvider.Set(taskToTargetNavigatorGateway);
        }

        public static TaskToTargetNavigatorGateway ProvideTaskNavigatorGateway()
        {
            return DependencyProvider.Get<TaskToTargetNavigatorGateway>();
        }

        /// <summary>
        /// ProvideShouldNotifyNewMission in MissionsActionProvider reads this gateway when it
        /// builds DoWhenMissionIsNew.
        /// </summary>
        public static void SetTutorialEndedGateway(TutorialHomeStepsCompletedGateway tutorialHomeStepsCompletedGateway)
        {
            DependencyProvider.Set(tutorialHomeStepsCompletedGateway);
        }

        public static TutorialHomeStepsCompletedGateway ProvideTutorialEndedGateway()
        {
            return DependencyProvider.Get<TutorialHomeStepsCompletedGateway>();
        }
    }
}
