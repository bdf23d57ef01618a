/*
 * Runs ClaimReceivedLivesAction over a gateway that answers a fixed amount and records the claim
 * it was sent, with a real inventory and metrics that do nothing. The test checks the amount
 * passed on, the rise in lives and the arguments the gateway got.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.ItemRequest.Core;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using UniRx;
using Xunit;

namespace Tests.Social
{
    /// <summary>
    /// Claiming the lives clan mates sent, through ClaimReceivedLivesAction as Context joins it,
    /// with the item request server played by an in-memory ItemRequestGateway.
    /// </summary>
    public class ClaimItemRequestTests
    {
        [Fact]
        public void ClaimedLivesAreClaimedForThePlayerAndAddedToTheInventory()
        {
            var inventory = new InventoryService(new SystemClock());
            var gateway = new ItemRequestServer(2);
            var claim = new ClaimReceivedLivesAction(gateway, new LoggedPlayer(42, "ana"),
                new AddCurrency(inventory, new SilentMetrics()));
            // Read before the claim, so the test holds whatever lives the inventory starts with.
            var before = inventory.Get(Currency.Lives);

            var received = 0;
            // The gateway answers with Observable.Return, so the amount arrives within Subscribe
            // and the assertions can follow at once.
            claim.Execute(new List<string> { "c1", "c2" }, "request-1", "life").Subscribe(amount => received = amount);

            Assert.Equal(2, received);
            Assert.Equal(before + 2, inventory.Get(Currency.Lives));
            // The logged player's 42, then the request id, the item id and the contribution ids
            // joined by commas.
            Assert.Equal("42 request-1 life c1,c2", gateway.LastClaim);
        }

        private class ItemRequestServer : ItemRequestGateway
        {
            private readonly int amount;
            public string LastClaim;

            public ItemRequestServer(int amount)
            {
                this.amount = amount;
            }

            public IObservable<int> ClaimReceivedLives(string userId, List<string> contributionIds, string itemRequestId, string itemId)
            {
                // Joins the arguments into one string in a fixed order, for the assertion to
                // compare.
                LastClaim = userId + " " + itemRequestId + " " + itemId + " " + string.Join(",", contributionIds.ToArray());
                return Observable.Return(amount);
            }

            public IObservable<int> ClaimContributorReward(string userId, List<string> contributionIds, string itemRequestId, string itemId)
            {
                return Observable.Return(0);
            }
        }

        internal class SilentMetrics : Metrics
        {
            public override void CurrencyEarned(Currency currency, int amount, int balance, AddCurrency.Concept concept)
            {
            }
        }
    }
}
