/*
 * Creates a single TryToUseAnotherChance from the given repository, currency actions, gateway and
 * metrics, and exposes that same instance through a read-only property.
 */
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.BattleMode.Core
{
    public class BattleModeActionProvider
    {
        public BattleModeActionProvider(ConsumablesRepository consumablesRepository,
            HasEnoughCurrency hasEnoughCurrency,
            SubstractCurrency substractCurrency,
            BattleAnotherChanceGateway anotherChanceGateway, Metrics metrics)
        {
            TryToUseAnotherChance = new TryToUseAnotherChance(consumablesRepository, hasEnoughCurrency,
                substractCurrency,
                anotherChanceGateway, metrics);
        }

        public TryToUseAnotherChance TryToUseAnotherChance { get; private set; }
    }
}
