/*
 * Configuration for the TicTac5 mechanic, holding the target score that StartChallenge reports in
 * its metrics.
 */
namespace Garvotor.Sylania.Events.Core.Domain.Mechanics
{
    public class TicTac5Config : GameTypeConfig
    {
        public TicTac5Config(int targetScore)
        {
            TargetScore = targetScore;
        }

        public int TargetScore { get; private set; }
    }
}
