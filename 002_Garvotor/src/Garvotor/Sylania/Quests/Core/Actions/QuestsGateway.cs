/*
 * Asynchronous quests contract that fetches current quests or collects one by id, both emitting a
 * Maybe that may be empty.
 */
using Garvotor.Sylania.Quests.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Core.Actions
{
    public interface QuestsGateway
    {
        IObservable<Maybe<CurrentQuests>> GetQuests();
        IObservable<Maybe<CurrentQuests>> CollectQuest(long questId);
    }
}
