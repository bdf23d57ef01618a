using Garvotor.Sylania.Missions.Presentation.Widget;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// The new-mission popup shown by the missions module: the popup presenter run as an action.
    /// </summary>
    public class NotifyIfNewMission : NewMissionPopupPresenter
    {
        public NotifyIfNewMission(RetrieveMissionWithCache retrieveMissionWithCache,
            DoWhenMissionIsNew doWhenMissionIsNew, MissionWidgetNavigator navigator)
            : base(retrieveMissionWithCache, doWhenMissionIsNew, navigator)
        {
        }

        public IObservable<Unit> Execute()
        {
            return Present();
        }
    }
}
