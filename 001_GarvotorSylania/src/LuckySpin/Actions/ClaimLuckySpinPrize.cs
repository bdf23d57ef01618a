/*
 * Claims a lucky-spin prize through the service and credits each reward of the claim to the
 * inventory as currency tagged with the LuckySpin concept. Crediting runs as a side effect of each
 * emitted claim, so nothing is added unless the returned observable is subscribed.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Actions
{
    public class ClaimLuckySpinPrize
    {
        private readonly LuckySpinService luckySpinService;
        private readonly AddCurrency addCurrency;

        /// <summary>
        /// Leaves both dependencies null; Execute works only on instances built with the public
        /// constructor or a subclass that overrides it.
        /// </summary>
        protected ClaimLuckySpinPrize()
        {
        }

        public ClaimLuckySpinPrize(LuckySpinService luckySpinService, AddCurrency addCurrency)
        {
            this.luckySpinService = luckySpinService;
            this.addCurrency = addCurrency;
        }

        public virtual IObservable<LuckySpinClaim> Execute()
        {
            return luckySpinService.ClaimPrize()
                .Do(luckySpinClaim => luckySpinClaim.GetRewards().ForEach(AddRewardToInventory));
        }

        private void AddRewardToInventory(Reward reward)
        {
            addCurrency.Execute(reward.currency, reward.amount, AddCurrency.Concept.LuckySpin);
        }
    }
}
