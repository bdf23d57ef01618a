/*
 * Emits the stored progress first and then whatever the wrapped RetrieveMissions emits. Callers
 * therefore get the cached value at once and the fresh one afterwards.
 */
using Garvotor.Sylania.Missions.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Core.Actions
{
    public class RetrieveMissionsWithCache : RetrieveMissions
    {
        private readonly RetrieveMissions retrieveMissions;
        private readonly MissionProgressRepository missionProgressRepository;

        protected RetrieveMissionsWithCache()
        {
        }

        public RetrieveMissionsWithCache(MissionProgressRepository missionProgressRepository,
            RetrieveMissions retrieveMissions)
        {
            this.missionProgressRepository = missionProgressRepository;
            this.retrieveMissions = retrieveMissions;
        }

        public virtual IObservable<Maybe<MissionProgress>> Execute()
        {
            // Both the repository read and the wrapped Execute call happen when Execute is called.
            // Return emits synchronously on subscribe, so the cached value comes out ahead of the
            // server result.
            return Observable.Merge(
                Observable.Return(missionProgressRepository.Get()),
                retrieveMissions.Execute()
            );
        }
    }
}
