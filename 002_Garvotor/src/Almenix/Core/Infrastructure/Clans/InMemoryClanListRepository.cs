/*
 * Keeps the last clan list in memory behind Observable-based Put and Get calls.
 */
using Almenix.Core.Domain.Clans;
using UniRx;
using Functional.Maybe;
using System.Collections.Generic;

namespace Almenix.Core.Infrastructure.Clans
{
    public class InMemoryClanListRepository : ClansRepository
  {
        private Maybe<IList<ClanModel>> clansCached;

        public InMemoryClanListRepository()
        {
        }

        public IObservable<Unit> Put(IList<ClanModel> clanModels)
        {
            return Observable.Start(() => clansCached = clanModels.ToMaybe()).AsUnitObservable();
        }

        /// <summary>
        /// Ignores its argument and clears the whole cached list.
        /// </summary>
        public void remove(ClanModel clanModel)
        {
            clansCached = Maybe<IList<ClanModel>>.Nothing;
        }

        public IObservable<IList<ClanModel>> Get()
        {
            // The cache is read when Get is called, not when the result is subscribed. An empty
            // cache yields a sequence that completes with no value.
            return clansCached.SelectOrElse(Observable.Return, Observable.Empty<IList<ClanModel>>);
        }
    }
}
