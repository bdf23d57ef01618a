/*
 * Holds at most one BattleAds in memory: Get returns Nothing until Put stores a value, and each
 * later Put replaces the earlier one.
 */
using Garvotor.Sylania.BattleMode.Core.Domain.Ads;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class InMemoryBattleAdsRepository : BattleAdsRepository
    {
        private Maybe<BattleAds> currentAds = Maybe<BattleAds>.Nothing;

        public Maybe<BattleAds> Get()
        {
            return currentAds;
        }

        public void Put(BattleAds ads)
        {
            currentAds = ads.ToMaybe();
        }
    }
}
