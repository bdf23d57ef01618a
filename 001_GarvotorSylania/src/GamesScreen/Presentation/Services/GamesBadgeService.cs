using System;
using System.Collections.Generic;

namespace Garvotor.Sylania.GamesScreen.Presentation.Services
{
    /// <summary>
    /// Keeps the games in the player's turn for the dock badge: how many there are, and whether any
    /// came in since the games screen last showed them.
    /// </summary>
    public class GamesBadgeService
    {
        private HashSet<long> gamesInMyTurn = new HashSet<long>();
        private HashSet<long> seenGames = new HashSet<long>();

        public event Action OnBadgeUpdate = delegate { };

        public void UpdateGamesInMyTurn(HashSet<long> games)
        {
            gamesInMyTurn = new HashSet<long>(games);
            OnBadgeUpdate();
        }

        public void MarkGamesAsSeen()
        {
            seenGames = new HashSet<long>(gamesInMyTurn);
            OnBadgeUpdate();
        }

        public int GetGamesInMyTurn()
        {
            return gamesInMyTurn.Count;
        }

        public bool HasNewGames()
        {
            return !seenGames.IsSupersetOf(gamesInMyTurn);
        }
    }
}
