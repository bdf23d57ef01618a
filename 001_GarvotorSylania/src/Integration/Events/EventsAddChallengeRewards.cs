/*
 * Credits a challenge's rewards to the inventory, with one AddCurrency call per reward under the
 * Events concept.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;

namespace Garvotor.Sylania.Integration.Events
{
    /// <summary>
    /// Adds a challenge's rewards to the inventory.
    /// </summary>
    public class EventsAddChallengeRewards : AddChallengeRewardsGateway
    {
        private readonly AddCurrency addCurrency;

        public EventsAddChallengeRewards(AddCurrency addCurrency)
        {
            this.addCurrency = addCurrency;
        }

        public void Execute(List<CurrencyAmount> rewards)
        {
            // Each reward's currency goes through EventsCurrencyMapper, so any currency other than
            // crowns or gold is credited as tickets. An empty list adds nothing.
            rewards.ForEach(reward => addCurrency.Execute(EventsCurrencyMapper.ToInventory(reward.Currency),
                reward.Amount, AddCurrency.Concept.Events));
        }
    }
}
