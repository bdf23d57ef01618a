/*
 * Keeps the user's clan in memory as a Maybe behind the same UserClanRepository interface as the
 * PlayerPrefs-backed repository; Remove clears it and IsEmpty reports whether nothing is stored.
 */
namespace Almenix.Core.Infrastructure.Clans
{
    using Almenix.Core.Domain.Clans;
    using Functional.Maybe;
    using System;
    using UniRx;

    public class InMemoryUserClanRepository : UserClanRepository
    {
        private Maybe<Clan> clanCached;

        public UniRx.IObservable<UniRx.Unit> Put(Clan clan)
        {
            return UniRx.Observable.Start(() => this.clanCached = MaybeConvertions.ToMaybe(clan)).AsUnitObservable();
        }

        public void Remove()
        {
            this.clanCached = Maybe<Clan>.Nothing;
        }

        public UniRx.IObservable<Clan> Get()
        {
            // Emits the cached clan and completes, or completes with no value when nothing is
            // cached.
            return clanCached.SelectOrElse(Observable.Return, Observable.Empty<Clan>);
        }

        public bool IsEmpty()
        {
            return !this.clanCached.HasValue;
        }
    }
}
