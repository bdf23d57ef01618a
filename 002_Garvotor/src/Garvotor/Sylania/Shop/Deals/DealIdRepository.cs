/*
 * Persists the id of the last saved deal set under the single key "deal_id", so DealService can
 * later tell whether an incoming set is new. Each save overwrites the previous id.
 */
using Functional.Maybe;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Shop.Deals
{
    public class DealIdRepository
    {
        protected DealIdRepository() { }

        private readonly LocalPersistence localPersistence;
        private const string DealIdsKey = "deal_id";

        public DealIdRepository(LocalPersistence localPersistence)
        {
            this.localPersistence = localPersistence;
        }

        public virtual void SaveDeals(string dealId)
        {
            localPersistence.Save(DealIdsKey, dealId);
        }

        public virtual Maybe<string> GetDealsId()
        {
            return localPersistence.GetString(DealIdsKey);
        }
    }
}
