using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.ItemRequest.Core.Actions
{
    /// <summary>
    /// Claims the reward the player earned by contributing to a team mate's item request and adds it
    /// to the inventory as gold. Emits the amount rewarded.
    /// </summary>
    public class ClaimContributorRewardAction
    {
        private readonly ItemRequestGateway gateway;
        private readonly PlayerDetails playerDetails;
        private readonly AddCurrency addCurrency;

        public ClaimContributorRewardAction(ItemRequestGateway gateway, PlayerDetails playerDetails, AddCurrency addCurrency)
        {
            this.gateway = gateway;
            this.playerDetails = playerDetails;
            this.addCurrency = addCurrency;
        }

        public virtual IObservable<int> Execute(List<string> contributionIds, string itemRequestId, string itemId)
        {
            return gateway.ClaimContributorReward(playerDetails.GetId().Value.ToString(), contributionIds, itemRequestId, itemId)
                .Do(amount => addCurrency.Execute(Currency.Gold, amount, AddCurrency.Concept.Events));
        }
    }
}
