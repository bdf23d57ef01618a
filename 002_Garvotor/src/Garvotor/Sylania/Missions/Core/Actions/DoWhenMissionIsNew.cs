using System;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// Runs an action once per mission: only in the new missions flow, once the home tutorial
    /// steps are done, and for a mission other than the last one it ran for.
    /// </summary>
    public class DoWhenMissionIsNew
    {
        private const string LastNotifiedMissionKey = "missions/last_notified_mission";

        private readonly MissionsFeatureCheckerGateway featureChecker;
        private readonly LocalPersistence localPersistence;
        private readonly TutorialHomeStepsCompletedGateway tutorialEnded;

        public DoWhenMissionIsNew(MissionsFeatureCheckerGateway featureChecker, LocalPersistence localPersistence,
            TutorialHomeStepsCompletedGateway tutorialEnded)
        {
            this.featureChecker = featureChecker;
            this.localPersistence = localPersistence;
            this.tutorialEnded = tutorialEnded;
        }

        public virtual void Execute(long missionId, Action action)
        {
            if (!featureChecker.ShouldUseMissionsNewFlow() || !tutorialEnded.Check())
            {
                return;
            }

            if (localPersistence.GetLong(LastNotifiedMissionKey).Select(id => id == missionId).OrElse(false))
            {
                return;
            }

            localPersistence.Save(LastNotifiedMissionKey, missionId);
            action();
        }
    }
}
