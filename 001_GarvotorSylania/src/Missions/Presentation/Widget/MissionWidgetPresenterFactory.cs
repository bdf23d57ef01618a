/*
 * Holds the mission actions and services that every widget presenter shares, and builds one
 * MissionWidgetPresenter per widget. Each presenter gets a new MissionWidgetNavigator wrapping the
 * same Navigator and timed-up popup. Two RetrieveMissions instances are kept apart: the first
 * serves widget clicks and the second serves the widget's initial display.
 */
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Missions.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public class MissionWidgetPresenterFactory
    {
        private readonly RetrieveMissions retrieveMissions;
        /// <summary>
        /// Passed into the presenter's cached-retrieval slot, which the presenter calls without a
        /// loader when it first shows the widget.
        /// </summary>
        private readonly RetrieveMissions retrieveMissionsWithCache;
        private readonly LoseMission loseMission;
        private readonly StartMission startMission;
        private readonly Navigator navigator;
        private readonly MissionTimedUpPopup missionTimedUpPopup;
        private readonly LoaderView loader;
        private readonly Translator translator;
        private readonly Metrics metrics;
        private readonly FeatureChecker featureChecker;
        private readonly FeaturesService featuresService;
        private readonly AppSettingsService appSettingsService;

        protected MissionWidgetPresenterFactory()
        {
        }

        public MissionWidgetPresenterFactory(RetrieveMissions retrieveMissions,
            RetrieveMissions retrieveMissionsWithCache, LoseMission loseMissionAction, StartMission startMission,
            Navigator aNavigator, MissionTimedUpPopup theMissionTimedUpPopup, Metrics metrics, FeatureChecker featureChecker, FeaturesService featuresService, LoaderView loader, Translator translator)
        {
            this.retrieveMissions = retrieveMissions;
            this.retrieveMissionsWithCache = retrieveMissionsWithCache;
            loseMission = loseMissionAction;
            this.startMission = startMission;
            navigator = aNavigator;
            missionTimedUpPopup = theMissionTimedUpPopup;
            this.metrics = metrics;
            this.featureChecker = featureChecker;
            this.featuresService = featuresService;
            this.loader = loader;
            this.translator = translator;
        }

        /// <summary>
        /// The Disposer belongs to the caller and is passed straight through. The presenter adds
        /// its subscriptions to it, so disposing it ends them.
        /// </summary>
        public virtual MissionWidgetPresenter Create(MissionWidget widget, Disposer subscriptions)
        {
            return new MissionWidgetPresenter(widget, subscriptions, retrieveMissions, retrieveMissionsWithCache,
                loseMission, startMission, new MissionWidgetNavigator(navigator, missionTimedUpPopup), metrics, featureChecker, featuresService, translator, loader);
        }
    }
}
