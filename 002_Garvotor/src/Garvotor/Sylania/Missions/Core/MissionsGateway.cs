/*
 * Remote access to missions: progress is read as a Maybe, while start, lose and claim each take a
 * mission id and complete with a Unit signal.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core
{
    public interface MissionsGateway
    {
        IObservable<Maybe<MissionProgress>> RetrieveProgress();
        IObservable<Unit> StartMission(long missionId);
        IObservable<Unit> LoseMission(long missionId);
        IObservable<Unit> ClaimReward(long missionId);
    }
}
