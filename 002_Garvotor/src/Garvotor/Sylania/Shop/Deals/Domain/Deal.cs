/*
 * One deal: an id, the reward it grants and an optional cost. A deal built without a cost counts
 * as free.
 */
using Garvotor.Sylania.Shop.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Deals.Domain
{
    public class Deal
    {
        private readonly string id;
        private readonly DealReward reward;
        private readonly DealCost cost;

        public Deal(string id, DealReward reward, DealCost cost = null)
        {
            this.id = id;
            this.reward = reward;
            this.cost = cost;
        }

        public string GetId()
        {
            return id;
        }

        public DealReward GetReward()
        {
            return reward;
        }

        public DealCost GetCost()
        {
            return cost;
        }

        /// <summary>
        /// Whether a deal is free depends only on the cost object being absent, not on a cost
        /// amount of 0.
        /// </summary>
        public bool ItsFree()
        {
            return cost == null;
        }
    }
}
