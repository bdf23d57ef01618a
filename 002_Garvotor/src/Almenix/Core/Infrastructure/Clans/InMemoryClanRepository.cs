/*
 * Holds at most one clan in memory: Put stores it through an Observable.Start observable, remove
 * clears it whatever clan is passed, and GetClan returns the cached Maybe.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Domain.Clans;
    using UniRx;
    using Functional.Maybe;

    public class InMemoryClanRepository : ClanRepository
    {
        private Maybe<Clan> clanCached;

        public UniRx.IObservable<Unit> Put(Clan clan)
        {
            return UniRx.Observable.Start(() => this.clanCached = MaybeConvertions.ToMaybe(clan)).AsUnitObservable();
        }

        public void remove(Clan clan)
        {
            this.clanCached = Maybe<Clan>.Nothing;
        }

        public Maybe<Clan> GetClan()
        {
            return this.clanCached;
        }
    }
}
