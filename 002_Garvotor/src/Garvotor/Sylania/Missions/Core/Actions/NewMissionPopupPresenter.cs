/*
 * Builds an observable that fetches a mission through a cache and, when one is present, hands its
 * Id and a navigation callback to DoWhenMissionIsNew. The work runs only on subscription, and its
 * values are reduced to Unit.
 */
using UniRx;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Functional;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core.Actions {
    public class NewMissionPopupPresenter {

        private readonly RetrieveMissionWithCache retrieveMissionWithCache;

        private readonly MissionWidgetNavigator navigator;

        private readonly DoWhenMissionIsNew doWhenIsNew;

        public NewMissionPopupPresenter(RetrieveMissionWithCache retrieveMissionWithCache, DoWhenMissionIsNew doWhenMissionIsNew, MissionWidgetNavigator navigator) {
            this.retrieveMissionWithCache = retrieveMissionWithCache;
            this.navigator = navigator;
            this.doWhenIsNew = doWhenMissionIsNew;
        }

        public IObservable<Unit> Present() {
            
            // Do runs only when the Maybe holds a mission; whether navigator.OnNewMission is then
            // called is left to doWhenIsNew.
            return retrieveMissionWithCache.Execute()
                .Select(mission =>
                    mission.Do(missionProgress => { doWhenIsNew.Execute(missionProgress.Id, () => navigator.OnNewMission(missionProgress)); }))
                .AsUnitObservable();
        }
    }
}
