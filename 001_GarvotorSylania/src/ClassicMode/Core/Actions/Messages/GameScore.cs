/*
 * Immutable pair of scores, the player's own and the opponent's, set once at construction.
 */
namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class GameScore
    {
        public GameScore(int mine, int opponent)
        {
            Mine = mine;
            Opponent = opponent;
        }

        public int Mine { get; private set; }

        public int Opponent { get; private set; }
    }
}
