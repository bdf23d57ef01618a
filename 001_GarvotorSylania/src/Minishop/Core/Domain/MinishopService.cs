/*
 * Builds the list of minishop entries from app settings and the player's inventory. GetItems reads
 * the minishop config once and makes one entry per power-up, in the order bombs, extra times,
 * skips, double guesses. It then appends a gold entry, so the widget receives five items every
 * time.
 */
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Shared;
using Functional.Maybe;

namespace Garvotor.Sylania.Minishop.Core.Domain
{
    public class MinishopService
    {
        private readonly InventoryService inventoryService;
        private readonly AppSettingsService appSettingsService;
        private readonly IsPowerUpLockedGateway isPowerUpLockedGateway;

        protected MinishopService()
        {
        }

        public MinishopService(InventoryService inventoryService, AppSettingsService appSettingsService, IsPowerUpLockedGateway isPowerUpLockedGateway)
        {
            this.inventoryService = inventoryService;
            this.appSettingsService = appSettingsService;
            this.isPowerUpLockedGateway = isPowerUpLockedGateway;
        }

        public virtual List<MinishopItem> GetItems()
        {
            List<MinishopItem> minishopItems = new List<MinishopItem>();
            AppSettings.Core.Domain.MinishopConfig config = appSettingsService.GetMinishopConfig();

            minishopItems.Add(GenerateItem(Currency.Bombs, config));
            minishopItems.Add(GenerateItem(Currency.ExtraTimes, config));
            minishopItems.Add(GenerateItem(Currency.Skips, config));
            minishopItems.Add(GenerateItem(Currency.DoubleGuesses, config));
            minishopItems.Add(GenerateGoldItem());
            
            return minishopItems;
        }

        private MinishopItem GenerateItem(Currency currency, AppSettings.Core.Domain.MinishopConfig minishopConfig)
        {
            // The config must hold an item for this currency; amount and cost come from it, the
            // balance comes from the inventory, and the pass is present only when the inventory
            // has one.
            bool unlocked = !isPowerUpLockedGateway.IsLocked(currency);
            AppSettings.Core.Domain.MinishopItemConfig itemConfig = minishopConfig.Items[currency];
            
            Maybe<ItemPass> itemPass = inventoryService.GetPass(currency).Select(pass => new ItemPass(pass.RemainingMillisToExpire));

            return new MinishopItem(currency, itemConfig.Amount, itemConfig.Cost, inventoryService.Get(currency), unlocked, itemPass);
        }

        private MinishopItem GenerateGoldItem()
        {
            // Gold is always unlocked, has no pass and uses a nominal amount and price of 1; the
            // presenter opens the shop for it instead of trading.
            return new MinishopItem(Currency.Gold, 1, 1, inventoryService.Get(Currency.Gold), true, Maybe<ItemPass>.Nothing);
        }

        public virtual int GetBalance(Currency currency)
        {
            return inventoryService.Get(currency);
        }
    }
}
