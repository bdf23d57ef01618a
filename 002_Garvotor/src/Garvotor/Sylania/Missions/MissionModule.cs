/*
 * Sets up the missions feature and drives its entry-point widget. The constructor copies every
 * injected collaborator into MissionConfigurationProvider's static setters, which the missions
 * service providers later read, so it must run before any mission service is built. Show toggles
 * the mission button widget, and Update runs the new-mission notification action.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Missions.Infrastructure.Provider;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using UniRx;
using UnityEngine;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.Presentation.Widget;
using System;

namespace Garvotor.Sylania.Missions
{
    public class MissionModule
    {
        MissionWidget missionButtonWidget;
        /// <summary>
        /// Stored as a function rather than a bool, so Show reads the current enabled state each
        /// time it is called.
        /// </summary>
        private readonly Func<bool> isMissionEnabled;

        /// <summary>
        /// Leaves every field null and runs none of the configuration setters, so an instance built
        /// this way needs Show overridden before it is called.
        /// </summary>
        protected MissionModule()
        {
        }

        public MissionModule(
            MissionWidget missionButtonWidget,
            EventLogger eventLogger,
            UrlResolver urlResolver,
            HttpGateway httpGateway,
            Navigator navigator,
            BackgroundSpinnerLoaderView loaderView,
            Translator translator,
            SoundPlayer soundPlayer,
            MissionInventoryGateway missionInventoryGateway,
            Subject<Exception> errorPublisher,
            MissionNavigatorGateway missionNavigatorGateway,
            MissionsFeatureCheckerGateway missionsFeatureChecker,
            TaskToTargetNavigatorGateway taskToTargetNavigatorGateway,
            TutorialHomeStepsCompletedGateway tutorialHomeStepsCompletedGateway,
            Func<bool> isMissionEnabled)
        {
            this.missionButtonWidget = missionButtonWidget;
            this.isMissionEnabled = isMissionEnabled;

            // These calls store state shared by the whole missions feature; constructing another
            // MissionModule calls them again with its own arguments.
            MissionConfigurationProvider.SetEventLogger(eventLogger);
            MissionConfigurationProvider.SetUrlResolver(urlResolver);
            MissionConfigurationProvider.SetHttpGateway(httpGateway);
            MissionConfigurationProvider.SetNavigator(navigator);
            MissionConfigurationProvider.SetLoaderView(loaderView);
            MissionConfigurationProvider.SetTranslator(translator);
            MissionConfigurationProvider.SetErrorPublisher(errorPublisher);
            MissionConfigurationProvider.SetSoundPlayer(soundPlayer);
            MissionConfigurationProvider.SetMissionInventoryGateway(missionInventoryGateway);
            MissionConfigurationProvider.SetMissionNavigatorGateway(missionNavigatorGateway);
            MissionConfigurationProvider.SetMissionsFeatureCheckerGateway(missionsFeatureChecker);
            MissionConfigurationProvider.SetTaskNavigatorGateway(taskToTargetNavigatorGateway);
            MissionConfigurationProvider.SetTutorialEndedGateway(tutorialHomeStepsCompletedGateway);
        }

        public virtual void Show()
        {
            missionButtonWidget.SetActive(isMissionEnabled());
        }

        public virtual UniRx.IObservable<Unit> Update()
        {
            // The action is fetched from MissionsActionProvider on every Update call and executed
            // at once, and its observable is returned to the caller.
            return MissionsActionProvider.ProvideNotifyIfNewMission().Execute();
        }
    }
}
