/*
 * Turns streaks mode's inventory needs into inventory actions. Checks go through HasEnoughLives
 * and HasEnoughCurrency, spending goes through SubstractCurrency with a reason and the
 * streaks-mode location for metrics, and crowns go through AddCrowns. Gold spent on another chance
 * is also recorded in the consumables repository.
 */
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core;

namespace Garvotor.Sylania.Integration.StreaksMode
{
    /// <summary>
    /// Lives, gold and crowns for streaks mode: a lost streak costs a life, another chance costs
    /// gold, and won stages give crowns.
    /// </summary>
    public class StreaksInventoryAdapter : StreaksInventoryGateway
    {
        private readonly HasEnoughLives hasEnoughLives;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        private readonly AddCrowns addCrowns;
        private readonly SubstractCurrency substractCurrency;
        private readonly ConsumablesRepository consumablesRepository;

        public StreaksInventoryAdapter(HasEnoughLives hasEnoughLives, HasEnoughCurrency hasEnoughCurrency,
            AddCrowns addCrowns, SubstractCurrency substractCurrency, ConsumablesRepository consumablesRepository)
        {
            this.hasEnoughLives = hasEnoughLives;
            this.hasEnoughCurrency = hasEnoughCurrency;
            this.addCrowns = addCrowns;
            this.substractCurrency = substractCurrency;
            this.consumablesRepository = consumablesRepository;
        }

        public bool HasEnoughLives()
        {
            return hasEnoughLives.Execute();
        }

        public bool HasEnoughGold(int amount)
        {
            return hasEnoughCurrency.Execute(Currency.Gold, amount);
        }

        public void LoseOneLife()
        {
            // Goes through SubstractCurrency rather than the inventory service, so spending a life
            // also lets the lives refill service react and is reported with the Lose reason.
            substractCurrency.Execute(Currency.Lives, 1, SubstractReason.Lose, SubstractedAt.StreaksMode);
        }

        public void UseGold(int amount)
        {
            substractCurrency.Execute(Currency.Gold, amount, SubstractReason.AnotherChance, SubstractedAt.StreaksMode);
            // Runs after the subtraction, so the same amount both leaves the balance and is
            // recorded as a consumable spent. Nothing here checks the balance first; HasEnoughGold
            // is the separate check.
            consumablesRepository.Add(Currency.Gold, amount);
        }

        public void AddCrowns(int amount)
        {
            addCrowns.Execute(amount);
        }
    }
}
