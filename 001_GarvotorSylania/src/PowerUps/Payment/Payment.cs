/*
 * Maps a game mode to the SubstractedAt concept that gold spending is booked under, using a table
 * rebuilt on every call.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Payment
{
    public class Payment
    {
        public static SubstractedAt GetConceptByGameMode(GameMode gameMode)
        {
            Dictionary<GameMode, SubstractedAt> conceptByGameMode = new Dictionary<GameMode, SubstractedAt>();
            conceptByGameMode.Add(GameMode.CLASSIC, SubstractedAt.ClassicMode);
            conceptByGameMode.Add(GameMode.STREAKS, SubstractedAt.StreaksMode);
            conceptByGameMode.Add(GameMode.BATTLE, SubstractedAt.BattleMode);
            conceptByGameMode.Add(GameMode.BATTLE_FRIENDLY, SubstractedAt.BattleFriendlyMode);
            conceptByGameMode.Add(GameMode.BINGO, SubstractedAt.BingoMode);

            // A game mode outside the five listed makes the dictionary indexer throw
            // KeyNotFoundException.
            return conceptByGameMode[gameMode];
        }
    }
}
