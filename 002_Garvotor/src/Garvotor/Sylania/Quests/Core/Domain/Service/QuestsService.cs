/*
 * Keeps the order in which the last fetched quests arrived, so a quest's index can be looked up
 * later. It also forwards new/old flag reads and writes to its repository.
 */
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Quests.Core.Domain.Service {

	public class QuestsService {
		private readonly QuestsPositionsRepository questsPositionsRepository;
		private readonly NewQuestsRepository newQuestsRepository;

        protected QuestsService() { }

        public QuestsService(QuestsPositionsRepository questsPositionsRepository, NewQuestsRepository newQuestsRepository) {
			this.questsPositionsRepository = questsPositionsRepository;
			this.newQuestsRepository = newQuestsRepository;
		}

		public virtual Maybe<int> GetPosition(long questId) {
			List<long> ids = questsPositionsRepository.Get();
			// IndexOf returns -1 when the id is absent, which is mapped to Nothing. For example,
			// with stored ids 12, 40, 7, quest 40 gives 1.
			int index = ids.IndexOf (questId);
			return index >= 0 ? index.ToMaybe () : Maybe<int>.Nothing;
		}
			
		/// <summary>
		/// Replaces the stored list with the ids in the same order as quests.quests.
		/// </summary>
		public virtual void SaveQuestsPositions(CurrentQuests quests) {
			List<long> orderedIds = new List<long>();
			quests.quests.ForEach(quest => orderedIds.Add(quest.Id));
			questsPositionsRepository.Put(orderedIds);
		}

	    public virtual bool CurrentIsNew()
	    {
	        return newQuestsRepository.IsNew;
	    }

	    public virtual void MarkCurrentAsOld()
	    {
	        newQuestsRepository.MarkAsOld();
	    }

	    public virtual void MarkCurrentAsNew()
	    {
	        newQuestsRepository.MarkAsNew();
	    }
    }

}
