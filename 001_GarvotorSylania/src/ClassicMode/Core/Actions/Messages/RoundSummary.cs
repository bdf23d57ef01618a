/*
 * Immutable round number plus whether the player holds the turn; GameSummary reads MyTurn for its
 * turn checks.
 */
namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    public class RoundSummary
    {
        public RoundSummary(int round, bool myTurn)
        {
            Round = round;
            MyTurn = myTurn;
        }

        public int Round { get; private set; }

        public bool MyTurn { get; private set; }
    }
}
