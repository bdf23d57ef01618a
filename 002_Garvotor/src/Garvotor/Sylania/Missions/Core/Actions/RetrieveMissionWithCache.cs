/*
 * Emits the mission saved in the repository, then whatever the wrapped retrieval brings, as one
 * stream.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    /// <summary>
    /// The mission kept in the repository first, then the one the retrieval brings.
    /// </summary>
    public class RetrieveMissionWithCache : RetrieveMission
    {
        private readonly MissionProgressRepository missionProgressRepository;
        private readonly RetrieveMission retrieveMission;

        /// <summary>
        /// Leaves both fields null, so any subclass built through this constructor has to override
        /// Execute, which would otherwise fail on them.
        /// </summary>
        protected RetrieveMissionWithCache()
        {
        }

        public RetrieveMissionWithCache(MissionProgressRepository missionProgressRepository,
            RetrieveMission retrieveMission)
        {
            this.missionProgressRepository = missionProgressRepository;
            this.retrieveMission = retrieveMission;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            // The cached value is read when Execute is called, not when the stream is subscribed.
            // Return emits it at once, so a subscriber gets the cached Maybe, possibly Nothing,
            // before any retrieved value.
            return Observable.Merge(
                Observable.Return(missionProgressRepository.Get()),
                retrieveMission.Execute());
        }
    }
}
