/*
 * Fetches the current quests from the gateway. Each result is mirrored into local storage by Do
 * before it reaches subscribers.
 */
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Core.Actions
{
    public class RetrieveQuests
    {

        private readonly QuestsGateway gateway;
        private readonly QuestsRepository questsRepository;
        private readonly QuestsService questsService;

        protected RetrieveQuests() { }

        public RetrieveQuests(QuestsGateway gateway, QuestsRepository questsRepository, QuestsService questsService)
        {
            this.gateway = gateway;
            this.questsRepository = questsRepository;
            this.questsService = questsService;
        }

        public virtual IObservable<Maybe<CurrentQuests>> Execute()
        {
            return gateway.GetQuests().Do(SaveInRepository);
        }

        /// <summary>
        /// When a result is present, it is stored in the quests cache and then its quest ids are
        /// saved in order as positions. When the result is absent, the cache is cleared and the
        /// saved positions are left as they were.
        /// </summary>
        private void SaveInRepository(Maybe<CurrentQuests> maybeCurrentQuests)
        {
            maybeCurrentQuests
                .Do(SaveCurrentQuestsToCache)
                .Do(SaveQuestPositions)
                .DoWhenAbsent(questsRepository.Clear);
        }

        private void SaveQuestPositions(CurrentQuests currentQuests)
        {
            // These positions are what QuestsService.GetPosition later looks up.
            questsService.SaveQuestsPositions(currentQuests);
        }

        private void SaveCurrentQuestsToCache(CurrentQuests currentQuests)
        {
            questsRepository.Put(currentQuests);
        }

    }
}
