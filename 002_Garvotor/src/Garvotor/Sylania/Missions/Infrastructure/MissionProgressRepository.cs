/*
 * Keeps the latest MissionProgress in memory as a Maybe that starts empty. Save replaces it, even
 * with Nothing, and Clear resets it to Nothing, so Get returns whatever was stored last.
 */
using Garvotor.Sylania.Missions.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public class MissionProgressRepository
    {
        private Maybe<MissionProgress> missionProgress;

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
