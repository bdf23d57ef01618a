/*
 * Storage for one Clan: asynchronous put, synchronous remove, optional read.
 */
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Domain.Clans
{
    public interface ClanRepository
    {
        IObservable<Unit> Put(Clan clan);

        void remove(Clan clan);

        Maybe<Clan> GetClan();
    }

}
