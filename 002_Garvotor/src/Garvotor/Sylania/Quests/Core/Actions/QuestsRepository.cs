/*
 * Holds CurrentQuests, which can be read as a Maybe that may be empty, replaced, or cleared.
 */
using Garvotor.Sylania.Quests.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Quests.Core.Actions
{
    public interface QuestsRepository
    {
        Maybe<CurrentQuests> Get();
        void Put(CurrentQuests quests);
        void Clear();
    }
}
