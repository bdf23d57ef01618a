/*
 * Builds TryToUseAnotherChance over a real InventoryService, wrapped by HasEnoughCurrency and
 * SubstractCurrency, plus three recording fakes. Stock lists consumables added, Spending turns
 * each metrics call into a string in call order, and Chances counts uses. Each test sets the gold
 * balance, executes the action for a price of 20, and checks the result, the balance, the events
 * and the uses.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;
using Xunit;
using Messages = Garvotor.Sylania.Inventory.Core.Actions.Messages;

namespace Tests.Battle
{
    /// <summary>
    /// Another chance after a miss in a duel, as the battle module joins it: TryToUseAnotherChance
    /// over the inventory's HasEnoughCurrency and SubstractCurrency; the paid gold is also put in the
    /// consumables stock.
    /// </summary>
    public class BattleAnotherChanceTests
    {
        private readonly InventoryService inventory = new InventoryService(new SystemClock());
        private readonly Spending metrics = new Spending();
        private readonly Chances chances = new Chances();
        private readonly Stock consumables = new Stock();
        /// <summary>
        /// Created in the constructor, which xUnit runs again for each test, so every test starts
        /// with fresh fakes and an empty inventory.
        /// </summary>
        private readonly TryToUseAnotherChance tryToUseAnotherChance;

        public BattleAnotherChanceTests()
        {
            // One Spending instance goes to both SubstractCurrency and the action, so their events
            // land in a single list in the order they were reported.
            tryToUseAnotherChance = new TryToUseAnotherChance(consumables, new HasEnoughCurrency(inventory),
                new SubstractCurrency(inventory, null, metrics),
                chances, metrics);
        }

        [Fact]
        public void InAFriendlyTeamDuelTheChanceIsPaidInGoldBookedAsFriendlyAndCounted()
        {
            // Worked example: 50 gold, price 20, so 30 is expected to remain.
            inventory.Set(Currency.Gold, new Messages.DefaultInventoryCurrency(50));

            // Friendly team duel mode is expected to be booked under the BattleFriendlyMode
            // placement.
            Assert.True(tryToUseAnotherChance.Execute(20, BattleMatchMode.FRIENDLY_TEAM_DUEL));

            Assert.Equal(30, inventory.Get(Currency.Gold));
            // The chance event comes first and reports 0 uses, the count before this use. It is
            // followed by the spending event for 20 gold.
            Assert.Equal(new List<string> { "chance 0 20 BattleFriendlyMode", "Gold 20 AnotherChance BattleFriendlyMode" },
                metrics.Events);
            // Use is called once, raising Used from 0 to 1.
            Assert.Equal(1, chances.Used);
            // The paid gold also goes to the consumables stock as the same currency and amount.
            Assert.Equal(new List<string> { "Gold 20" }, consumables.Added);
        }

        [Fact]
        public void ShortOfGoldNothingIsPaidNorCounted()
        {
            // 10 gold is less than the price of 20.
            inventory.Set(Currency.Gold, new Messages.DefaultInventoryCurrency(10));

            Assert.False(tryToUseAnotherChance.Execute(20, BattleMatchMode.DUEL));

            Assert.Equal(10, inventory.Get(Currency.Gold));
            // Only the shortage is reported: no spending event and no chance event.
            Assert.Equal(new List<string> { "not enough gold" }, metrics.Events);
            // Use is never called when the gold is short.
            Assert.Equal(0, chances.Used);
        }

        /// <summary>
        /// Records each addition as "currency amount".
        /// </summary>
        private class Stock : ConsumablesRepository
        {
            public readonly List<string> Added = new List<string>();

            public override void Add(Currency currency, int amount) => Added.Add(currency + " " + amount);
        }

        /// <summary>
        /// Records three metrics calls as text, in the order they arrive.
        /// </summary>
        private class Spending : Metrics
        {
            public readonly List<string> Events = new List<string>();

            public override void CurrencySpent(Currency currency, int amount, int balance, SubstractReason reason,
                SubstractedAt location)
            {
                Events.Add(currency + " " + amount + " " + reason + " " + location);
            }

            public override void UseAnotherChance(int timesUsed, int value, Placement placement)
            {
                Events.Add("chance " + timesUsed + " " + value + " " + placement);
            }

            public override void NotEnoughGold()
            {
                Events.Add("not enough gold");
            }
        }

        /// <summary>
        /// Keeps the use count in a public field so the tests can read it directly. The popup
        /// method throws, so the test fails if the action ever tries to show the gold popup.
        /// </summary>
        private class Chances : BattleAnotherChanceGateway
        {
            public int Used;

            public void Reset() => Used = 0;
            public int Get() => Used;
            public void Use() => Used++;
            public bool IsGoldAnotherChanceShowing() => false;

            public UniRx.IObservable<BattleAnotherChanceResult> ShowGoldAnotherChancePopup(Metrics.Placement placement,
                Func<int, bool> tryToUseAnotherChance, Action onTryingToBuyWithoutCurrency, bool showLife = true)
            {
                throw new NotSupportedException();
            }

            public void HideGoldAnotherChancePopup()
            {
            }
        }
    }
}
