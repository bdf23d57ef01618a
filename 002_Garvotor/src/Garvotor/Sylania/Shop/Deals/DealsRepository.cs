/*
 * Holds the current deal set in memory only. GetDeals returns null until SaveDeals runs.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Deals
{
    public class DealsRepository
    {
        private Deals deals;

        public void SaveDeals(Deals deals)
        {
            this.deals = deals;
        }

        public Deals GetDeals()
        {
            return deals;
        }
    }
}
