/*
 * Stores the user's clan: asynchronous put and get, synchronous remove and emptiness check.
 */
using UniRx;

namespace Almenix.Core.Domain.Clans
{
    public interface UserClanRepository
    {
        IObservable<Unit> Put(Clan clan);

        void Remove();

        IObservable<Clan> Get();

        bool IsEmpty();
    }
}
