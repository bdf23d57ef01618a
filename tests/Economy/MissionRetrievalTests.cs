/*
 * Runs one RetrieveMission and checks both the mission it emits and the repository it leaves
 * behind. The feature flag decides between two retrieval actions, and both share the same
 * repository, in-memory server and error subject. Each test sets the flag, subscribes once through
 * Retrieve and then reads the results.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Missions.Core.Actions;
using Garvotor.Sylania.Missions.Infrastructure;
using Garvotor.Sylania.Missions.Shared;
using UniRx;
using Xunit;

namespace Tests.Economy
{
    // The mission as MissionsActionProvider joins its retrieval: the missions flow picks the way, the
    // new flow starts a mission that waits for it on the server, the old one leaves it to the player,
    // and either keeps what it got in the repository the widget reads first.
    public class MissionRetrievalTests
    {
        private readonly MissionProgressRepository repository = new MissionProgressRepository();
        private readonly InMemoryMissions server = new InMemoryMissions();
        private readonly Flow flow = new Flow();
        private readonly RetrieveMission retrieveMission;

        public MissionRetrievalTests()
        {
            // No test subscribes to this subject.
            var errors = new Subject<Exception>();
            retrieveMission = new RetrieveMissionByTag(flow,
                new RetrieveMissionFromServer(repository, server, errors),
                new RetrieveAndStartMission(repository, server, errors));
        }

        [Fact]
        public void TheNewFlowStartsAWaitingMissionOnTheServerAndKeepsItStarted()
        {
            // The flag is set before Retrieve, because the choice of retrieval happens during
            // Execute.
            flow.NewFlow = true;

            var mission = Retrieve();

            // 7 is the id of the mission the server returns.
            Assert.Equal(new List<long> { 7 }, server.Started);
            Assert.True(mission.IsInProgress());
            Assert.Equal(TaskStatus.InProgress, mission.Tasks[0].Status);
            Assert.True(repository.Get().Value.IsInProgress());
        }

        [Fact]
        public void TheOldFlowLeavesTheMissionForThePlayerToStart()
        {
            // NewFlow keeps its default of false, which selects the old flow.
            var mission = Retrieve();

            Assert.Empty(server.Started);
            Assert.True(mission.IsAvailableToStart());
            Assert.True(repository.Get().Value.IsAvailableToStart());
        }

        private MissionProgress Retrieve()
        {
            // Retrieve reads Value right after Subscribe returns. It therefore counts on the whole
            // chain emitting during the subscription, as the gateway's Observable.Return does.
            var retrieved = Maybe<MissionProgress>.Nothing;
            retrieveMission.Execute().Subscribe(mission => retrieved = mission);
            return retrieved.Value;
        }

        private sealed class Flow : MissionsFeatureCheckerGateway
        {
            public bool NewFlow;

            public bool ShouldUseMissionsNewFlow()
            {
                return NewFlow;
            }
        }

        private sealed class InMemoryMissions : MissionsGateway
        {
            public readonly List<long> Started = new List<long>();

            public UniRx.IObservable<Maybe<MissionProgress>> RetrieveProgress()
            {
                var task = new MissionTask(TaskStatus.AvailableToStart, 0, 3, 10, TaskType.Answer,
                    new List<TaskTarget> { TaskTarget.CLASSIC_MODE });
                // The server always hands back mission 7 as available to start, with a single
                // task.
                return Observable.Return(new MissionProgress(7, MissionStatus.AvailableToStart, 3600,
                    new List<MissionTask> { task }).ToMaybe());
            }

            public UniRx.IObservable<Unit> StartMission(long missionId)
            {
                Started.Add(missionId);
                return Observable.ReturnUnit();
            }

            public UniRx.IObservable<Unit> LoseMission(long missionId)
            {
                // Losing or claiming is outside these tests, so reaching either method throws and
                // fails the test.
                throw new NotSupportedException();
            }

            public UniRx.IObservable<Unit> ClaimReward(long missionId)
            {
                throw new NotSupportedException();
            }
        }
    }
}
