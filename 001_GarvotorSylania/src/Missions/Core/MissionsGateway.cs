/*
 * Declares the server calls for missions: read progress (Nothing when there is none), and start,
 * lose or claim the reward of a mission by id.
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
