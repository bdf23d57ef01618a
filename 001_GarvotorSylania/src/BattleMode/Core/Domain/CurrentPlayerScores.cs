/*
 * Immutable holder of two ints, the player's score and the opponent's, set once in the constructor
 * and only read afterwards.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class CurrentPlayerScores
    {
        public CurrentPlayerScores(int player, int opponent)
        {
            Player = player;
            Opponent = opponent;
        }

        public int Player { get; private set; }
        public int Opponent { get; private set; }
    }
}
