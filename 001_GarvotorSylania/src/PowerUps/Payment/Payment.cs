using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.PowerUps.Payment
{
    public class Payment
    {
        /// <summary>
        /// Maps a game mode to the concept recorded when currency is subtracted; the dictionary is
        /// rebuilt on every call.
        /// </summary>
        public static SubstractedAt GetConceptByGameMode(GameMode gameMode)
        {
            Dictionary<GameMode, SubstractedAt> conceptByGameMode = new Dictionary<GameMode, SubstractedAt>();
            conceptByGameMode.Add(GameMode.Classic, SubstractedAt.ClassicMode);
            conceptByGameMode.Add(GameMode.DuelStreaks, SubstractedAt.StreaksMode);
            conceptByGameMode.Add(GameMode.Battle, SubstractedAt.BattleMode);
            conceptByGameMode.Add(GameMode.BattleFriendly, SubstractedAt.BattleFriendlyMode);
            conceptByGameMode.Add(GameMode.Bingo, SubstractedAt.BingoMode);

            // Any game mode not listed above throws KeyNotFoundException.
            return conceptByGameMode[gameMode];
        }
    }
}
