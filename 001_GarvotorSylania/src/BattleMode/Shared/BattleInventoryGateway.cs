/*
 * Battle inventory: a lives check, taking the consumables, and subtracting lives, with a friendly
 * team duel flag. TakeConsumables returns the List<ConsumableUsed> type that
 * BattleGateway.UpdateGame takes.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using System.Collections.Generic;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleInventoryGateway
    {
        bool HasEnoughLives();
        List<ConsumableUsed> TakeConsumables();
        void SubstractLifes(int amount, bool isFriendlyTeamDuel);
    }
}
