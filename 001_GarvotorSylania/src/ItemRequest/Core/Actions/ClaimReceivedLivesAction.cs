using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.ItemRequest.Core.Actions
{
    /// <summary>
    /// Claims the lives team mates sent for the player's item request and adds them to the inventory.
    /// Emits the number of lives received.
    /// </summary>
    public class ClaimReceivedLivesAction
    {
        private readonly ItemRequestGateway gateway;
        private readonly PlayerDetails playerDetails;
        private readonly AddCurrency addCurrency;

        public ClaimReceivedLivesAction(ItemRequestGateway gateway, PlayerDetails playerDetails, AddCurrency addCurrency)
        {
            this.gateway = gateway;
            this.playerDetails = playerDetails;
            this.addCurrency = addCurrency;
        }

        public virtual IObservable<int> Execute(List<string> contributionIds, string itemRequestId, string itemId)
        {
            return gateway.ClaimReceivedLives(playerDetails.GetId().Value.ToString(), contributionIds, itemRequestId, itemId)
                .Do(amount => addCurrency.Execute(Currency.Lives, amount, AddCurrency.Concept.Events));
        }
    }
}
