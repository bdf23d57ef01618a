/*
 * Keeps the latest mission progress in memory as a Maybe, which starts as Nothing and is reset to
 * Nothing by Clear. Save replaces it wholesale, even with Nothing, and Get returns whatever was
 * stored last.
 */
using Functional.Maybe;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core.App;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public class MissionProgressRepository
    {
        Maybe<MissionProgress> missionProgress;

        public MissionProgressRepository()
        {
            missionProgress = Maybe<MissionProgress>.Nothing;
        }

        public virtual Maybe<MissionProgress> Get()
        {
            return missionProgress;
        }

        public virtual void Save(Maybe<MissionProgress> mission)
        {
            missionProgress = mission;
        }

        public virtual void Clear()
        {
            missionProgress = Maybe<MissionProgress>.Nothing;
        }
    }
}
