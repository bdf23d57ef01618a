using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    /// <summary>
    /// The last quests read from the server, kept for the session.
    /// </summary>
    public class InMemoryQuestsRepository : QuestsRepository
    {
        private Maybe<CurrentQuests> quests = Maybe<CurrentQuests>.Nothing;

        public Maybe<CurrentQuests> Get()
        {
            return quests;
        }

        public void Put(CurrentQuests quests)
        {
            this.quests = quests.ToMaybe();
        }

        public void Clear()
        {
            quests = Maybe<CurrentQuests>.Nothing;
        }
    }
}
