/*
 * Single-value store for BattleAds. Get returns Maybe, so callers must handle an empty store.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Domain.Ads
{
    public interface BattleAdsRepository
    {
        Maybe<BattleAds> Get();
        void Put(BattleAds ads);
    }
}
