/*
 * Merges the cached quests with a fresh gateway fetch, so subscribers receive both values. The
 * fetch also refreshes the cache through RetrieveQuests.
 */
using Garvotor.Sylania.Quests.Core;
using Garvotor.Sylania.Quests.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Core.Actions {
	public class RetrieveQuestsWithCache {
		private readonly RetrieveQuests retrieveQuests;
		private readonly QuestsRepository questsRepository;


		protected RetrieveQuestsWithCache() { }

		public RetrieveQuestsWithCache(QuestsRepository questsRepository, RetrieveQuests retrieveQuests) {
			this.questsRepository = questsRepository;
			this.retrieveQuests = retrieveQuests;
		}

		public virtual IObservable<Maybe<CurrentQuests>> Execute() {
			// Get is called when Execute runs, not at subscription, so the cached value is read at
			// that moment.
			return Observable.Merge (
				Observable.Return (questsRepository.Get()),
				retrieveQuests.Execute ()
			);
		}


	}
}
